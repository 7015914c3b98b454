/*
 * Code-behind for the tool's view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace SpeechStats.ToolView
{
    public partial class SpeechStatsView : UserControl
    {
        public SpeechStatsView()
        {
            this.InitializeComponent();
        }
    }
}

using SpeechStats.Logic;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace SpeechStats.ToolView
{
    public partial class SpeechStatsView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        public SpeechStatsView()
        {
            // Loads the XAML-defined layout; without it the control shows nothing and no bindings
            // attach.
            this.InitializeComponent();
        }
    }
}

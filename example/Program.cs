// Example start: does the host editor's part for the tool plugin and no more. It shows a stand-in
// for the host's main window holding a short timeline, then creates the plugin, its view and its
// view model as the host does and shows the tool window, whose 更新 button reads that timeline.
using System;
using System.Windows;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Views
{
    // Stand-in for the host's main window; TimelineReader finds it by this full type name.
    public class MainView : Window
    {
    }
}

namespace SpeechStats.Example
{
    // A voice line on the timeline, read by TimelineReader through reflection.
    public record VoiceItem(string CharacterName, TimeSpan VoiceLength, int Frame);

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();

            // 60 s at 30 fps, with three lines of two characters.
            var mainView = new YukkuriMovieMaker.Views.MainView
            {
                DataContext = new
                {
                    StatusBarViewModel = new { TotalTime = TimeSpan.FromSeconds(60), TotalFrame = 1800 },
                    ActiveTimelineViewModel = new
                    {
                        Items = new[]
                        {
                            new { Item = new VoiceItem("A", TimeSpan.FromSeconds(4), 0) },
                            new { Item = new VoiceItem("B", TimeSpan.FromSeconds(4), 60) },
                            new { Item = new VoiceItem("A", TimeSpan.FromSeconds(6), 300) },
                        },
                    },
                },
            };
            mainView.Show();

            IToolPlugin plugin = new SpeechStatsToolPlugin();
            var view = (FrameworkElement)Activator.CreateInstance(plugin.ViewType)!;
            view.DataContext = Activator.CreateInstance(plugin.ViewModelType);
            app.Run(new Window { Title = plugin.Name, Content = view, Width = 400, Height = 300 });
        }
    }
}

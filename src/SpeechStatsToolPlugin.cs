/*
 * Registers the speech-time tool with the YukkuriMovieMaker plugin host and names its view model
 * and view types. Details reads this class's own PluginDetails attribute, or falls back to a
 * default one.
 */
using System;
using System.Reflection;
using YukkuriMovieMaker.Plugin;

namespace SpeechStats
{
    [PluginDetails(AuthorName = "YourName", ContentId = "")]
    public class SpeechStatsToolPlugin : IToolPlugin
    {
        public string Name => "発話時間集計";
        public Type ViewModelType => typeof(ToolView.SpeechStatsViewModel);
        public Type ViewType => typeof(ToolView.SpeechStatsView);

        public PluginDetailsAttribute Details =>
            GetType().GetCustomAttribute<PluginDetailsAttribute>() ?? new PluginDetailsAttribute();
    }
}

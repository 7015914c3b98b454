/*
 * Extracts voice segments from YukkuriMovieMaker's main window purely by reflection on type and
 * property names. It finds the main window by full type name and takes its DataContext. From the
 * status bar it reads total time and frame count to derive frames per second, then walks the
 * active timeline's items and keeps those whose item type name contains "Voice". Each kept item
 * becomes a SpeechSegment with a name, a start of frame divided by fps, and a duration. Missing
 * properties yield null or zero instead of exceptions. Null is returned only when the window, its
 * DataContext or the items list cannot be found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using SpeechStats.Logic;

namespace SpeechStats.ToolView
{
    internal static class TimelineReader
    {
        public static (List<SpeechSegment> Segments, TimeSpan TotalLength)? TryReadSpeechSegments()
        {
            // Application.Current.Windows has to be read on the UI thread.
            var window = Application.Current.Windows.OfType<Window>()
                .FirstOrDefault(w => w.GetType().FullName == "YukkuriMovieMaker.Views.MainView");
            if (window == null) return null;

            var vm = window.DataContext;
            if (vm == null) return null;

            TimeSpan total = TimeSpan.Zero;
            // Stays at 60 unless both values are positive; for example, 3600 frames over 60 s also
            // gives 60.
            double fps = 60.0;
            try
            {
                var statusBar = GetPropSafe(vm, "StatusBarViewModel");
                // The status bar may be wrapped in an object exposing Value; without such a
                // property, the object itself is used.
                var statusBarInner = GetPropSafe(statusBar, "Value") ?? statusBar;
                total = UnwrapTimeSpan(GetPropSafe(statusBarInner, "TotalTime"));
                int totalFrame = UnwrapInt(GetPropSafe(statusBarInner, "TotalFrame"));
                if (totalFrame > 0 && total.TotalSeconds > 0)
                    fps = totalFrame / total.TotalSeconds;
            }
            catch { }

            var tl = GetPropSafe(vm, "ActiveTimelineViewModel");
            // A missing timeline makes GetPropSafe return null here too, so this one check covers
            // both cases.
            if (GetPropSafe(tl, "Items") is not IEnumerable items) return null;

            var list = new List<SpeechSegment>();
            foreach (var entry in items)
            {
                // Each entry has its own try block, so one unreadable item is skipped without
                // losing the rest.
                try
                {
                    if (entry == null) continue;
                    var item = GetPropSafe(entry, "Item");
                    if (item == null) continue;
                    if (!item.GetType().Name.Contains("Voice", StringComparison.OrdinalIgnoreCase)) continue;

                    string? name = GetPropSafe(item, "CharacterName") as string;
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        var ch = GetPropSafe(item, "Character");
                        // Falls back from CharacterName to the Character object's Name, then to
                        // its ToString.
                        name = (ch != null ? GetPropSafe(ch, "Name") as string ?? ch.ToString() : null);
                    }
                    if (string.IsNullOrWhiteSpace(name)) name = "（不明）";

                    // ContentLength is used only when VoiceLength is zero or negative; a segment
                    // still at zero is added here but discarded by Calc.
                    var dur = UnwrapTimeSpan(GetPropSafe(item, "VoiceLength"));
                    if (dur <= TimeSpan.Zero)
                        dur = UnwrapTimeSpan(GetPropSafe(item, "ContentLength"));

                    int frame = UnwrapInt(GetPropSafe(item, "Frame"));
                    // Integer frame divided by double fps gives fractional seconds: frame 90 at 30
                    // fps starts at 3 s.
                    var start = fps > 0 ? TimeSpan.FromSeconds(frame / fps) : TimeSpan.Zero;

                    list.Add(new SpeechSegment(name, start, dur));
                }
                catch { }
            }

            // If the status bar was unreadable, total is zero, so Calc reports every ratio as 0
            // and silence as 0.
            return (list, total);
        }

        /// <summary>
        /// Accepts a TimeSpan directly, or an object whose Value is a TimeSpan, a double or an int;
        /// numbers are read as seconds, and anything else gives zero.
        /// </summary>
        private static TimeSpan UnwrapTimeSpan(object? v)
        {
            try
            {
                if (v == null) return TimeSpan.Zero;
                if (v is TimeSpan ts) return ts;
                var inner = GetPropSafe(v, "Value");
                if (inner is TimeSpan ts2) return ts2;
                if (inner is double d) return TimeSpan.FromSeconds(d);
                if (inner is int i) return TimeSpan.FromSeconds(i);
            }
            catch { }
            return TimeSpan.Zero;
        }

        private static int UnwrapInt(object? v)
        {
            try
            {
                if (v == null) return 0;
                if (v is int i) return i;
                // Casting a double to int truncates toward zero, so 29.97 becomes 29.
                if (v is long l) return (int)l;
                if (v is double d) return (int)d;
                var inner = GetPropSafe(v, "Value");
                if (inner is int i2) return i2;
                if (inner is long l2) return (int)l2;
                if (inner is double d2) return (int)d2;
            }
            catch { }
            return 0;
        }

        private static object? GetPropSafe(object? obj, string name)
        {
            try
            {
                if (obj == null) return null;
                // Non-public instance properties are searched too, and any exception, such as a
                // throwing getter, becomes null.
                return obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(obj);
            }
            catch { return null; }
        }

        private static object? GetFieldSafe(object? obj, string name, bool isPrivate = false)
        {
            try
            {
                if (obj == null) return null;
                return obj.GetType().GetField(name, (isPrivate ? BindingFlags.NonPublic : BindingFlags.Public) | BindingFlags.Instance)?.GetValue(obj);
            }
            catch { return null; }
        }
    }
}

/*
 * View model behind the tool panel. RefreshCommand reads segments from the open timeline through
 * TimelineReader and passes them to SpeechStatsCalculator.Calc. It then refills Rows and rewrites
 * the summary and status text. If no timeline can be read, the earlier rows and summary stay as
 * they were and only the status changes. Any exception during refresh is caught and shown in the
 * status. Tool state is neither saved nor restored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using SpeechStats.Logic;

namespace SpeechStats.ToolView
{
    internal class SpeechStatsViewModel : Bindable, IToolViewModel
    {
        public event EventHandler<CreateNewToolViewRequestedEventArgs>? CreateNewToolViewRequested;

        public string Title => "発話時間集計";

        public ObservableCollection<SpeechStatRow> Rows { get; } = new();

        private string summaryText = "「更新」を押すと集計します";
        public string SummaryText { get => summaryText; set => Set(ref summaryText, value); }

        private string statusText = "";
        public string StatusText { get => statusText; set => Set(ref statusText, value); }

        public ICommand RefreshCommand { get; }

        public SpeechStatsViewModel()
        {
            // The command can always execute, and Refresh runs synchronously when invoked.
            RefreshCommand = new ActionCommand(_ => true, _ => Refresh());
        }

        /// <summary>
        /// Nothing is persisted, so every newly opened panel starts with empty rows.
        /// </summary>
        public void LoadState(ToolState stateData) { }
        public ToolState SaveState() => new ToolState();

        private void Refresh()
        {
            try
            {
                var data = TimelineReader.TryReadSpeechSegments();
                if (data == null)
                {
                    StatusText = "タイムラインを取得できませんでした。プロジェクトを開いてから再試行してください。";
                    return;
                }
                var (segments, total) = data.Value;
                var (rows, silent, spoken) = SpeechStatsCalculator.Calc(segments, total);
                Rows.Clear();
                foreach (var r in rows) Rows.Add(r);

                string totalText = Fmt(total);
                // The choice depends on rows, not segments: a timeline whose voice items all have
                // zero length still yields segments, but no rows, so the not-found message
                // appears.
                SummaryText = rows.Count == 0
                    ? $"セリフが見つかりません（全体 {totalText}）"
                    : $"全体 {totalText} ／ 発話 {Fmt(spoken)} ／ 無音 {Fmt(silent)}\n"
                      + string.Join("\n", rows.Select(r => $"{r.Character}: {r.TotalText} ({r.RatioText}) ×{r.Count}"));
                // segments.Count includes items that Calc discarded for zero duration, so it can
                // exceed the sum of the row counts.
                StatusText = $"{rows.Count} キャラ、{segments.Count} セリフを集計";
            }
            catch (Exception ex)
            {
                StatusText = "集計失敗: " + ex.Message;
            }
        }

        /// <summary>
        /// Uses the same format as SpeechStatRow.TotalText; for example, 125 s gives "2:05".
        /// </summary>
        private static string Fmt(TimeSpan t) => $"{(int)t.TotalMinutes}:{t.Seconds:00}";
    }
}

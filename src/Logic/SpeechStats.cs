/*
 * Turns speech segments into per-character totals and an overall split between spoken time and
 * silence. Calc first drops segments with a non-positive duration or a blank character name. It
 * groups the rest by character into rows sorted by total time, largest first. Separately, it
 * merges all kept intervals, so overlapping speech by different characters counts once in the
 * spoken time. Silence is the total length minus that merged spoken time, floored at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SpeechStats.Logic
{
    public record SpeechSegment(string Character, TimeSpan Start, TimeSpan Duration)
    {
        public TimeSpan End => Start + Duration;
    }

    public record SpeechStatRow(string Character, TimeSpan Total, double Ratio, int Count)
    {
        /// <summary>
        /// Minutes come from truncated TotalMinutes, so they do not roll into hours: 75 s gives
        /// "1:15" and 3725 s gives "62:05".
        /// </summary>
        public string TotalText => $"{(int)Total.TotalMinutes}:{Total.Seconds:00}";
        public string RatioText => $"{Ratio:F1}%";
    }

    public static class SpeechStatsCalculator
    {
        public static (List<SpeechStatRow> Rows, TimeSpan Silent, TimeSpan Spoken) Calc(
            IEnumerable<SpeechSegment> segments, TimeSpan totalLength)
        {
            var voices = segments.Where(s => s.Duration > TimeSpan.Zero && !string.IsNullOrWhiteSpace(s.Character)).ToList();

            var rows = voices.GroupBy(s => s.Character)
                .Select(g =>
                {
                    var sum = TimeSpan.FromTicks(g.Sum(s => s.Duration.Ticks));
                    // Each ratio compares one character with the whole length, so overlapping
                    // voices can make ratios sum above 100. A zero total length gives 0 rather
                    // than dividing by zero.
                    double ratio = totalLength.Ticks > 0
                        ? (sum.TotalSeconds / totalLength.TotalSeconds) * 100.0
                        : 0.0;
                    return new SpeechStatRow(g.Key, sum, ratio, g.Count());
                })
                .OrderByDescending(r => r.Total)
                .ToList();

            var merged = MergeIntervals(voices.Select(s => (s.Start, s.End)).ToList());
            var spoken = TimeSpan.FromTicks(merged.Sum(t => (t.End - t.Start).Ticks));
            var silent = totalLength - spoken;
            // Segments can run past totalLength, or the total may be zero, so spoken time can
            // exceed it and silence is clamped.
            if (silent < TimeSpan.Zero) silent = TimeSpan.Zero;

            return (rows, silent, spoken);
        }

        private static List<(TimeSpan Start, TimeSpan End)> MergeIntervals(List<(TimeSpan Start, TimeSpan End)> intervals)
        {
            var result = new List<(TimeSpan Start, TimeSpan End)>();
            foreach (var iv in intervals.OrderBy(x => x.Start))
            {
                // The strict greater-than merges touching intervals as well as overlapping ones,
                // so (0,2),(1,3),(3,4) becomes (0,4). An interval lying inside the previous one
                // matches neither branch and is absorbed.
                if (result.Count == 0 || iv.Start > result[^1].End)
                    result.Add(iv);
                else if (iv.End > result[^1].End)
                    result[^1] = (result[^1].Start, iv.End);
            }
            return result;
        }
    }
}

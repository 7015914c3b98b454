/*
 * Tests SpeechStatsCalculator.Calc, which takes speech segments (character, start, length) and the
 * video length. It returns per-character rows, silent time and spoken time. Each fact builds its
 * segments with Line and Sec, then checks the returned tuple against seconds worked out by hand.
 */
using System;
using SpeechStats.Logic;
using Xunit;

namespace SpeechStats.Tests
{
    public class SpeechStatsCalculatorTests
    {
        private static SpeechSegment Line(string character, double start, double duration) =>
            new(character, TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(duration));

        private static TimeSpan Sec(double s) => TimeSpan.FromSeconds(s);

        [Fact]
        public void RefreshTotalsEachCharacterLongestFirstAndCountsOverlapOnce()
        {
            // A speaks 0-4 s and 10-16 s, B speaks 2-6 s over A, in a 60 s video.
            var (rows, silent, spoken) = SpeechStatsCalculator.Calc(
                new[] { Line("B", 2, 4), Line("A", 0, 4), Line("A", 10, 6) }, Sec(60));

            Assert.Equal(new[] { "A", "B" }, rows.ConvertAll(r => r.Character));
            // A totals 4 + 6 = 10 s of 60 s, giving 16.7%; B's 4 s gives 6.7%, so A comes first.
            Assert.Equal((Sec(10), 2, "16.7%"), (rows[0].Total, rows[0].Count, rows[0].RatioText));
            Assert.Equal((Sec(4), 1, "6.7%"), (rows[1].Total, rows[1].Count, rows[1].RatioText));
            // Spoken time is the union of 0-6 and 10-16, which is 12 s, so B's overlap with A
            // counts once; silence is 60 - 12 = 48 s.
            Assert.Equal(Sec(12), spoken);
            Assert.Equal(Sec(48), silent);
        }

        [Fact]
        public void LinesWithNoNameOrNoLengthAreLeftOut()
        {
            var (rows, _, spoken) = SpeechStatsCalculator.Calc(
                new[] { Line("A", 0, 2), Line("", 2, 5), Line(" ", 2, 5), Line("A", 3, 0) }, Sec(60));

            var row = Assert.Single(rows);
            Assert.Equal(("A", 1), (row.Character, row.Count));
            Assert.Equal(Sec(2), spoken);
        }

        [Fact]
        public void TouchingLinesJoinWhileAGapOrAContainedLineAddsNothing()
        {
            // 0-2 and 2-4 touch, 6-8 follows a gap and holds 6.5-7.
            var (_, silent, spoken) = SpeechStatsCalculator.Calc(
                new[] { Line("A", 2, 2), Line("A", 0, 2), Line("B", 6, 2), Line("A", 6.5, 0.5) }, Sec(10));

            // The union is 0-4 plus 6-8, which is 6 s of the 10 s, leaving 4 s silent.
            Assert.Equal(Sec(6), spoken);
            Assert.Equal(Sec(4), silent);
        }

        [Fact]
        public void ZeroTotalGivesNoShareAndNoNegativeSilence()
        {
            var (rows, silent, spoken) = SpeechStatsCalculator.Calc(new[] { Line("A", 0, 3) }, TimeSpan.Zero);

            Assert.Equal("0.0%", Assert.Single(rows).RatioText);
            Assert.Equal(Sec(3), spoken);
            // The 3 s spoken exceeds the zero total, yet silence stays at zero rather than minus 3
            // s.
            Assert.Equal(TimeSpan.Zero, silent);
        }
    }
}

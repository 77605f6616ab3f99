using System;
using System.IO;
using CyneRex.Diagnostic.Tracing.Perfetto;
using Xunit;

namespace Program.Tests.Tracing
{
    public class LogLineReaderTests
    {
        private static readonly TimeSpan Offset = TimeSpan.FromHours(3);

        [Fact]
        public void ReadsHeadersAndContinuationsFromAFile()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(path, new[]
                {
                    "2026-04-16 11:42:03.263|Info|T1|ZenvalorCore|started  ",
                    "  second line  ",
                    "2026-04-16 11:42:04.2631|Warn|T12|Net|slow",
                });
                var records = LogLineReader.ReadFile(path, 42, Offset);
                Assert.Equal(2, records.Count);
                var first = records[0];
                Assert.Equal(new DateTime(2026, 4, 16, 8, 42, 3, 263, DateTimeKind.Utc), first.TimestampUtc);
                Assert.Equal(DateTimeKind.Utc, first.TimestampUtc.Kind);
                Assert.Equal(("Info", 1, "ZenvalorCore", "started\n  second line", 42), (first.Level, first.ThreadId, first.Logger, first.Message, first.ProcessId));
                Assert.Equal(new DateTime(2026, 4, 16, 8, 42, 4, DateTimeKind.Utc).AddTicks(2631000), records[1].TimestampUtc);
                Assert.Equal(12, records[1].ThreadId);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LinesBeforeAnyHeaderAndNullsAreIgnored()
        {
            var records = LogLineReader.Read(new[] { "orphan", null, "2026-01-01 00:00:00.000|Debug|T2|L|m" }, 1, TimeSpan.Zero);
            Assert.Equal("m", Assert.Single(records).Message);
        }

        [Fact]
        public void HeaderWithImpossibleDateAppendsNothingAndItsContinuationsGoToThePreviousRecord()
        {
            var records = LogLineReader.Read(new[]
            {
                "2026-01-01 00:00:00.000|Info|T1|L|first",
                "2026-13-45 00:00:00.000|Info|T1|L|bad",
                "tail",
            }, 1, TimeSpan.Zero);
            Assert.Equal("first\ntail", Assert.Single(records).Message);
        }

        [Fact]
        public void MessageIsCappedAndLaterLinesAreDropped()
        {
            var records = LogLineReader.Read(new[]
            {
                "2026-01-01 00:00:00.000|Info|T1|L|start",
                new string('x', 5000),
                "after the cap",
            }, 1, TimeSpan.Zero);
            var message = Assert.Single(records).Message;
            Assert.Equal(4001, message.Length);
            Assert.EndsWith("x…", message);
        }
    }
}

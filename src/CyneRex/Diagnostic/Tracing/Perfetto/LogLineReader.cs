/*
 * Parses text log lines of the form time|level|Tthread|logger|message into LogRecord objects.
 * ReadFile streams a file's lines lazily into Read. Read keeps the most recently parsed record and
 * appends any following non-matching lines to its message. Each timestamp is shifted from local
 * time to UTC by the given offset, and each record is stamped with the caller's process id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace CyneRex.Diagnostic.Tracing.Perfetto
{
    public static class LogLineReader
    {
        public static List<LogRecord> ReadFile(string path, int processId, TimeSpan localOffset)
        {
            // The reader must stay open while Read runs, because ReadLines yields lines lazily.
            // Read builds the whole list before the using block closes the stream.
            using (var reader = new StreamReader(path))
            {
                return Read (ReadLines(reader), processId, localOffset);
            }
        }

        public static List<LogRecord> Read(IEnumerable<string> lines, int processId, TimeSpan localOffset)
        {
            var result = new List<LogRecord>();
            // This is the record that continuation lines attach to. It stays null until the first
            // header parses, so lines before that are discarded.
            LogRecord current = null;

            foreach (var rawLine in lines)
            {
                if (rawLine == null)
                {
                    continue;
                }

                var m = _lineRegex.Match(rawLine);
                if (m.Success)
                {
                    var timeStr = m.Groups["time"].Value;
                    // A four-digit fraction gives a 24-character string (19 for date and time, a
                    // dot, four digits). Three digits give 23 characters.
                    var format = timeStr.Length == 24 ? "yyyy-MM-dd HH:mm:ss.ffff" : "yyyy-MM-dd HH:mm:ss.fff";
                    // If a line matches but its time fails to parse, no record is made. current
                    // still points at the previous record, so later continuation lines join that
                    // one.
                    if (DateTime.TryParseExact(timeStr, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var ts))
                    {
                        // Subtracting the offset converts local time to UTC: with an offset of
                        // +02:00, 11:42:03.263 becomes 09:42:03.263. int.Parse throws if the
                        // thread digits exceed int range.
                        current = new LogRecord
                        {
                            TimestampUtc = DateTime.SpecifyKind(ts - localOffset, DateTimeKind.Utc),
                            Level = m.Groups["level"].Value,
                            ThreadId = int.Parse(m.Groups["tid"].Value, CultureInfo.InvariantCulture),
                            Logger = m.Groups["logger"].Value,
                            Message = m.Groups["message"].Value.TrimEnd(),
                            ProcessId = processId
                        };
                        result.Add(current);
                    }
                    continue;
                }

                // Continuation line: trim trailing whitespace, cap at MaxMessageLength.
                if (current != null && current.Message.Length < MaxMessageLength)
                {
                    current.Message += '\n' + rawLine.TrimEnd();
                    // A truncated message ends one character over the cap because of the ellipsis,
                    // so the length check above blocks any further appends.
                    if (current.Message.Length > MaxMessageLength)
                    {
                        current.Message = current.Message.Substring(0, MaxMessageLength) + "…";
                    }
                }
            }

            return result;
        }

        private static IEnumerable<string> ReadLines(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                yield return line;
            }
        }

        // Matches: 2026-04-16 11:42:03.263|Info|T1|ZenvalorCore|message
        private static readonly Regex _lineRegex = new Regex(
            @"^(?<time>\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3,4})\|(?<level>[A-Za-z]+)\|T(?<tid>\d+)\|(?<logger>[^|]*)\|(?<message>.*)$",
            RegexOptions.Compiled);

        /// <summary>
        /// The cap limits only growth from continuation lines; a header line's own message is never
        /// truncated.
        /// </summary>
        private const int MaxMessageLength = 4000;
    }

    public sealed class LogRecord
    {
        public DateTime TimestampUtc { get; set; }
        public string Level { get; set; }
        public int ThreadId { get; set; }
        public string Logger { get; set; }
        public string Message { get; set; }
        public int ProcessId { get; set; }
    }
}

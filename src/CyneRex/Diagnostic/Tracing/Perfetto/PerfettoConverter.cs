/*
 * Collects spans, counter samples and log lines from readers, drops those outside the optional
 * time window, and records process and thread names along the way. The Add methods fill private
 * lists and name maps; Write then reads them in a fixed order: metadata, spans, flows, counters,
 * logs, and finally the display unit and summary counts. Side-track tids are assigned when spans
 * are added and are looked up again through Tid by every writer, so a span, its instant events and
 * its flow points land on the same row. The written-item counters in Stats are incremented inside
 * Write itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace CyneRex.Diagnostic.Tracing.Perfetto
{
    /// <summary>
    /// Converts diagnostic trace/log files into Perfetto's Chrome JSON format
    /// (Open trace file at https://ui.perfetto.dev). Input is added via Add*()
    /// methods; <see cref="Write"/> emits the processed file.
    /// </summary>
    public sealed class PerfettoConverter
    {
        /// <summary>
        /// Reference point for ToMicros, so every emitted ts is microseconds since 1970-01-01 UTC.
        /// </summary>
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Arg names written for every span; tags with the same name get a "tag." prefix.
        private static readonly HashSet<string> s_spanArgNames = new HashSet<string>(StringComparer.Ordinal)
        { "id", "parentId", "status", "kind" };

        private readonly PerfettoConverterOptions _options;

        // Synthetic tid range for command side tracks.
        private const int SideTrackTidBase = 1_000_000;

        // Pids handed out by RegisterSyntheticProcess.
        private const int SyntheticPidBase = 1_000_000_000;

        /// <summary>
        /// Only in-window records are kept, in arrival order; each writer sorts its own copy by
        /// time.
        /// </summary>
        private readonly List<TraceSpan> _spans = new List<TraceSpan>();
        private readonly List<TraceCounters> _counters = new List<TraceCounters>();
        private readonly List<LogRecord> _logs = new List<LogRecord>();
        /// <summary>
        /// Maps pid to resource name. The value may stay null until a record with a resource
        /// arrives, and WriteMetadata then falls back to "pid N".
        /// </summary>
        private readonly Dictionary<int, string> _processNames = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by ThreadKey; a later name for the same row replaces an earlier one.
        /// </summary>
        private readonly Dictionary<long, string> _threadNames = new Dictionary<long, string>();
        /// <summary>
        /// Spans that are not in this map are drawn on their own ThreadId.
        /// </summary>
        private readonly Dictionary<TraceSpan, int> _sideTrackTids = new Dictionary<TraceSpan, int>();
        /// <summary>
        /// Keyed by "pid|origin", so the same origin in two processes gets two separate tids.
        /// </summary>
        private readonly Dictionary<string, int> _sideTracks = new Dictionary<string, int>(StringComparer.Ordinal);
        private int _nextSideTrackTid;
        private int _nextSyntheticPid;

        public ConversionStats Stats { get; } = new ConversionStats();

        public PerfettoConverter(PerfettoConverterOptions options = null)
        {
            // A null options argument falls back to the defaults.
            _options = options ?? new PerfettoConverterOptions();
            _nextSideTrackTid = SideTrackTidBase;
            _nextSyntheticPid = SyntheticPidBase;
        }

        /// <summary>
        /// Allocates a dedicated pid, named <paramref name="name"/> in Perfetto.
        /// </summary>
        public int RegisterSyntheticProcess(string name)
        {
            var pid = _nextSyntheticPid++;

            // Overwrites any name already stored for this pid. A null name becomes, for example,
            // "synthetic 1000000000".
            _processNames[pid] = name ?? "synthetic " + pid;

            return pid;
        }

        /// <summary>
        /// Returns the pid of the first known process whose name matches <paramref name="resource"/> (case-insensitive), or null.
        /// </summary>
        public int? FindProcessId(string resource)
        {
            // Matching follows dictionary enumeration order, and FirstOrDefault over int? yields
            // null when nothing matches. A null resource matches the first pid whose name is still
            // null.
            return _processNames
                .Where(p => string.Equals(p.Value, resource, StringComparison.OrdinalIgnoreCase))
                .Select(p => (int?)p.Key)
                .FirstOrDefault();
        }

        /// <summary>
        /// Pids of all processes known so far.
        /// </summary>
        public IReadOnlyCollection<int> ProcessIds => _processNames.Keys.ToArray();

        /// <summary>
        /// Reads a trace/log file. Can be called repeatedly.
        /// </summary>
        public PerfettoConverter AddTraceFile(string path)
        {
            // A null default resource means the process name comes only from the records
            // themselves.
            AddTraceRecords(TraceRecordReader.ReadFile(path, null));

            return this;
        }

        /// <summary>
        /// Reads line-delimited trace/log JSON.
        /// </summary>
        public PerfettoConverter AddTraceLines(IEnumerable<string> lines, string defaultResource)
        {
            AddTraceRecords(TraceRecordReader.Read(lines, defaultResource));

            return this;
        }

        /// <summary>
        /// Reads a NLog log file (log.log), attributing every line to <paramref name="processId"/>.
        /// When <paramref name="localOffset"/> is null <see cref="PerfettoConverterOptions.LogTimeZoneOffset"/> is used
        /// </summary>
        public PerfettoConverter AddLogFile(string path, int processId, TimeSpan? localOffset = null)
        {
              // An explicit offset wins over the configured one, including an explicit zero.
              AddLogRecords(LogLineReader.ReadFile(path, processId, localOffset ?? _options.LogTimeZoneOffset));

              return this;
        }

        /// <summary>
        /// Reads NLog log lines, attributing every line to <paramref name="processId"/>.
        /// When <paramref name="localOffset"/> is null <see cref="PerfettoConverterOptions.LogTimeZoneOffset"/> is used
        /// </summary>
        public PerfettoConverter AddLogLines(IEnumerable<string> lines, int processId, TimeSpan? localOffset = null)
        {
            AddLogRecords(LogLineReader.Read(lines, processId, localOffset ?? _options.LogTimeZoneOffset));

            return this;
        }

        private void AddTraceRecords(TraceRecordReader.Result records)
        {
            // Skipped counts accumulate across every trace input added.
            Stats.SkippedLines += records.SkippedLines;

            foreach (var ts in records.Spans)
            {
                // A span is kept when it overlaps the window at all, not only when it lies fully
                // inside it.
                if (!InWindow(ts.Activity.StartTimeUtc, ts.EndTimeUtc))
                {
                    Stats.FilteredSpans++;

                    continue;
                }
                RememberProcess(ts.Activity.ProcessId, ts.Resource);

                // A thread.name tag names the span's original thread row, even when the span
                // itself is moved to a side track.
                var threadName = FindTag(ts.Activity.Tags, "thread.name");

                if (threadName != null)
                {
                    _threadNames[ThreadKey(ts.Activity.ProcessId, ts.Activity.ThreadId)] = threadName;
                }
                // Side tracks are off when no tag name is configured.
                if (!string.IsNullOrEmpty(_options.SideTrackTag))
                {
                    var origin = FindTag(ts.Activity.Tags, _options.SideTrackTag);

                    if (!string.IsNullOrEmpty(origin))
                    {
                        // For example, origin "ui" in pid 7 gets tid 1000000 and the row name "ui
                        // commands", and every later "ui" span in pid 7 reuses that tid.
                        _sideTrackTids[ts] = SideTrackTid(ts.Activity.ProcessId, origin);
                    }
                }
                _spans.Add(ts);
            }
            foreach (var tc in records.Counters)
            {
                // A counter sample is a single instant, so its timestamp serves as both window
                // bounds.
                if (!InWindow(tc.Counters.TimestampUtc, tc.Counters.TimestampUtc))
                {
                    continue;
                }
                RememberProcess(tc.Counters.ProcessId, tc.Resource);

                _counters.Add(tc);
            }
        }

        private void AddLogRecords(List<LogRecord> records)
        {
            foreach (var lr in records)
            {
                if (!InWindow(lr.TimestampUtc, lr.TimestampUtc))
                {
                     continue;
                }
                // Passing a null resource registers the pid without naming it, so a log line never
                // overrides a name taken from trace records.
                RememberProcess(lr.ProcessId, null);

                _logs.Add(lr);
            }
        }

        /// <summary>
        /// Writes the converted trace to <paramref name="output"/>. Can be called several times.
        /// </summary>
        
        public void Write(TextWriter output)
        {
            // CloseOutput = false leaves the caller's writer open after disposal; WriteFile closes
            // its own stream.
            using (var json = new JsonTextWriter(output) { CloseOutput = false, Formatting = Formatting.None })
            {
                // The output shape is
                // {"traceEvents":[...],"displayTimeUnit":"ms","otherData":{...}}.
                json.WriteStartObject();
                json.WritePropertyName("traceEvents");
                json.WriteStartArray();

                // Metadata comes first, so the process and thread names precede the events that
                // use those pids and tids.
                WriteMetadata(json);
                WriteSpans(json);
                WriteFlows(json);
                WriteCounters(json);
                WriteLogs(json);

                json.WriteEndArray();
                json.WritePropertyName("displayTimeUnit");
                json.WriteValue("ms");
                json.WritePropertyName("otherData");
                json.WriteStartObject();
                json.WritePropertyName("generator");
                json.WriteValue("CyneRex.Diagnostic.Tracing.Perfetto");
                // These values are read after the writers above have run, so they include this
                // call's counts plus those of any earlier Write calls.
                json.WritePropertyName("spans");
                json.WriteValue(Stats.Spans);
                json.WritePropertyName("counters");
                json.WriteValue(Stats.CounterSamples);
                json.WritePropertyName("logs");
                json.WriteValue(Stats.LogRecords);
                json.WriteEndObject();
                json.WriteEndObject();
                json.Flush();
            }
        }

        /// <summary>
        /// Writes the converted trace file to path as UTF-8 without BOM.
        /// </summary>
        public void WriteFile(string path)
        {
            // The false argument overwrites an existing file instead of appending to it.
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                Write(writer);
            }
        }

        private void WriteMetadata(JsonTextWriter json)
        {
            foreach (var proc in _processNames)
            {
                 json.WriteStartObject();

                 Prop(json, "name", "process_name");
                 Prop(json, "ph", "M");
                 Prop(json, "pid", proc.Key);
                 json.WritePropertyName("args");
                 json.WriteStartObject();

                 // A process known only by pid is labelled, for example, "pid 42".
                 Prop(json, "name", proc.Value ?? "pid " + proc.Key);

                 json.WriteEndObject();
                 json.WriteEndObject();
            }
            foreach (var th in _threadNames)
            {
                json.WriteStartObject();

                Prop(json, "name", "thread_name");
                Prop(json, "ph", "M");
                // Splits the ThreadKey back apart: the high 32 bits hold the pid and the low 32
                // bits the tid. Casting to int restores negative tids.
                Prop(json, "pid", (int)(th.Key >> 32));
                Prop(json, "tid", (int)(th.Key & 0xffffffff));
                json.WritePropertyName("args");
                json.WriteStartObject();

                Prop(json, "name", th.Value);

                json.WriteEndObject();
                json.WriteEndObject();
            }
        }

        private void WriteSpans(JsonTextWriter json)
        {
            // Operations whose spans overlap without nesting on one row are drawn as async
            // begin/end pairs instead of complete slices.
            var asyncKeys = DetectAsyncOperations();
            // Async ids restart at 1 on each Write, giving "a1", "a2", and so on in start order.
            var asyncId = 0;

            foreach (var span in _spans.OrderBy(s => s.Activity.StartTimeUtc))
            {
                var a = span.Activity;

                // The async test uses pid and operation name, so every span of a flagged operation
                // in that process is drawn async, not just the overlapping ones.
                if (asyncKeys.Contains(AsyncKey(a.ProcessId, a.OperationName)))
                {
                    asyncId++;

                    var id = "a" + asyncId;

                    json.WriteStartObject();
                    
                    Prop(json, "name", a.OperationName);
                    Prop(json, "cat", a.ActivitySourceName ?? "span");
                    Prop(json, "ph", "b");
                    Prop(json, "id", id);
                    Prop(json, "ts", ToMicros(a.StartTimeUtc));
                    Prop(json, "pid", a.ProcessId);
                    Prop(json, "tid", Tid(span));
                    
                    // Args are written on the begin event only; the end event carries just the
                    // identity fields.
                    WriteSpanArgs(json, a);

                    json.WriteEndObject();
                    json.WriteStartObject();

                    Prop(json, "name", a.OperationName);
                    Prop(json, "cat", a.ActivitySourceName ?? "span");
                    Prop(json, "ph", "e");
                    Prop(json, "id", id);
                    // The end ts is the start plus the duration in microseconds, with negative
                    // durations clamped to 0. For example, 2.5 ms is 25000 ticks, so the end is
                    // 2500 µs after the start.
                    Prop(json, "ts", ToMicros(a.StartTimeUtc) + Math.Max(0, a.Duration.Ticks / 10.0));
                    Prop(json, "pid", a.ProcessId);
                    Prop(json, "tid", Tid(span));
                    json.WriteEndObject();
                    
                    Stats.AsyncSpans++;
                }
                else
                {
                    // A complete ("X") event carries its own duration, which requires slices on
                    // one row to nest properly.
                    json.WriteStartObject();
                    
                    Prop(json, "name", a.OperationName);
                    Prop(json, "cat", a.ActivitySourceName ?? "span");
                    Prop(json, "ph", "X");
                    Prop(json, "ts", ToMicros(a.StartTimeUtc));
                    Prop(json, "dur", Math.Max(0, a.Duration.Ticks / 10.0));
                    Prop(json, "pid", a.ProcessId);
                    Prop(json, "tid", Tid(span));
                    
                    WriteSpanArgs(json, a);

                    json.WriteEndObject();
                }
                Stats.Spans++;

                // Span events become thread-scoped instants on the span's own row, including its
                // side track.
                if (_options.IncludeSpanEvents && a.Events != null)
                {
                    foreach (var evt in a.Events)
                    {
                        json.WriteStartObject();
                        Prop(json, "name", evt.Name);
                        Prop(json, "cat", a.ActivitySourceName ?? "span");
                        Prop(json, "ph", "i");
                        Prop(json, "s", "t");
                        Prop(json, "ts", ToMicros(evt.Timestamp.UtcDateTime));
                        Prop(json, "pid", a.ProcessId);
                        Prop(json, "tid", Tid(span));
                        json.WritePropertyName("args");
                        json.WriteStartObject();
                        
                        // Names the owning span, because an instant event has no other link back
                        // to it.
                        Prop(json, "span", a.OperationName);

                        WriteTags(json, evt.Tags);
                        
                        json.WriteEndObject();
                        json.WriteEndObject();

                        Stats.SpanEvents++;
                    }
                }
            }
        }

        private static void WriteSpanArgs(JsonTextWriter json, NLogActivity a)
        {
            json.WritePropertyName("args");
            json.WriteStartObject();
            
            // The id and status are always written; parentId is written only when non-empty, and
            // kind only when it is not Internal.
            Prop(json, "id", a.Id);

            if (!string.IsNullOrEmpty(a.ParentId))
            {
                Prop(json, "parentId", a.ParentId);
            }

            Prop(json, "status", a.Status.ToString());

            if (a.Kind != ActivityKind.Internal)
            {
                Prop(json, "kind", a.Kind.ToString());
            }

            // A tag named, for example, "status" is written as "tag.status", so it cannot collide
            // with the fixed args above.
            WriteTags(json, a.Tags, s_spanArgNames);
            
            json.WriteEndObject();
        }

        private static string AsyncKey(int pid, string operation)
        {
            // For example, pid 12 and operation "cdp.command" give "12|cdp.command".
            return pid + "|" + operation;
        }

        /// <summary>
        /// Finds every (pid, operation) pair to draw as async. Configured operations count for
        /// every pid that has spans; the rest are found per thread by walking spans in start order per
        /// row (a side track counts as one) against a stack of open spans.
        /// </summary>
        private HashSet<string> DetectAsyncOperations()
        {
            // Returns AsyncKey strings, which WriteSpans matches against each span.
            var async = new HashSet<string>(StringComparer.Ordinal);
            var pids = _spans.Select(s => s.Activity.ProcessId).Distinct().ToList();

            // A null AsyncOperations list is treated as empty.
            foreach (var operation in _options.AsyncOperations ?? Array.Empty<string>())
            {
                foreach (var pid in pids)
                {
                    async.Add(AsyncKey(pid, operation));
                }
            }
            // Rows are grouped by the tid a span is actually drawn on, so each side track is
            // checked separately from its process's real threads.
            foreach (var group in _spans.GroupBy(s => ThreadKey(s.Activity.ProcessId, Tid(s))))
            {
                var stack = new List<TraceSpan>();

                // Ties on start time put the longer span first, so a parent that starts together
                // with its child is pushed before the child.
                foreach (var span in group.OrderBy(s => s.Activity.StartTimeUtc).ThenByDescending(s => s.EndTimeUtc))
                {
                    // Spans already marked async are neither checked nor pushed, so they never act
                    // as parents for later spans.
                    if (async.Contains(AsyncKey(span.Activity.ProcessId, span.Activity.OperationName)))
                    {
                        continue;
                    }
                    // Spans ending at or before this span's start are popped; a span that only
                    // touches the next one does not count as overlapping it.
                    while (stack.Count > 0 && stack[stack.Count - 1].EndTimeUtc <= span.Activity.StartTimeUtc)
                    {
                        stack.RemoveAt(stack.Count - 1);
                    }
                    // The top span ends before this one does, so the two overlap without nesting.
                    // For example, with A from 0 to 10 and B from 5 to 15, B's operation is marked
                    // async and B is not pushed.
                    if (stack.Count > 0 && stack[stack.Count - 1].EndTimeUtc < span.EndTimeUtc)
                    {
                        async.Add(AsyncKey(span.Activity.ProcessId, span.Activity.OperationName));
                    }
                    else
                    {
                        // Either this span nests inside the top span or the row is empty, so it
                        // becomes the new innermost open span.
                        stack.Add(span);
                    }
                }
            }
            return async;
        }

        private void WriteFlows(JsonTextWriter json)
        {
            // Without flow tags, no flow events are written.
            if (_options.FlowTags == null || _options.FlowTags.Length == 0)
            {
                return;
            }

            // Keys are "tag:value" compared ignoring case, so values that differ only in case join
            // the same group.
            var groups = new Dictionary<string, List<TraceSpan>>(StringComparer.OrdinalIgnoreCase);

            foreach (var span in _spans)
            {
                foreach (var tag in _options.FlowTags)
                {
                    // A span carrying several flow tags joins one group for each tag.
                    var value = FindTag(span.Activity.Tags, tag);

                    if (!string.IsNullOrEmpty(value))
                    {
                        var key = tag + ":" + value;

                        if (!groups.TryGetValue(key, out var list))
                        {
                            groups[key] = list = new List<TraceSpan>();
                        }

                        list.Add(span);
                    }
                }
            }

            var id = 0;

            foreach (var list in groups.Values)
            {
                // Groups confined to a single process draw no arrows and are not counted in
                // Stats.Flows.
                if (list.Select(s => s.Activity.ProcessId).Distinct().Count() < 2)
                {
                    continue;
                }

                var ordered = list.OrderBy(s => s.Activity.StartTimeUtc).ToList();
                
                // Flow ids restart at 1 on each Write, one id per group.
                id++;

                for (int i = 0; i < ordered.Count; i++)
                {
                    var a = ordered[i].Activity;
                    
                    json.WriteStartObject();
                    Prop(json, "name", "command");
                    Prop(json, "cat", "flow");
                    // The earliest span starts the flow ("s"), the middle ones are steps ("t") and
                    // the last one ends it ("f"); later points bind to the enclosing slice
                    // ("bp":"e"). All share one id, so they form one chain in start order.
                    Prop(json, "ph", i == 0 ? "s" : i == ordered.Count - 1 ? "f" : "t");
                    if (i > 0)
                    {
                        Prop(json, "bp", "e");
                    }
                    Prop(json, "id", id);
                    // The 1 µs offset places the point inside the span's own slice (for spans
                    // longer than 1 µs), so binding to the enclosing slice picks that span.
                    Prop(json, "ts", ToMicros(a.StartTimeUtc) + 1);
                    Prop(json, "pid", a.ProcessId);
                    Prop(json, "tid", Tid(ordered[i]));
                    json.WriteEndObject();
                }
                
                Stats.Flows++;
            }
        }


        private void WriteCounters(JsonTextWriter json)
        {
            foreach (var tc in _counters.OrderBy(c => c.Counters.TimestampUtc))
            {
                // Values are split at the first dot into a track and an arg name: "gc.heap" goes
                // to track "gc" as "heap", while "cpu" or ".x" (dot at position 0) go to track
                // "counters" under their full key.
                var groups = new Dictionary<string, List<KeyValuePair<string, double>>>();

                foreach (var kv in tc.Counters.Values)
                {
                    var dot = kv.Key.IndexOf('.');
                    var group = dot > 0 ? kv.Key.Substring(0, dot) : "counters";
                    var name = dot > 0 ? kv.Key.Substring(dot + 1) : kv.Key;

                    if (!groups.TryGetValue(group, out var list))
                    {
                        groups[group] = list = new List<KeyValuePair<string, double>>();
                    }

                    list.Add(new KeyValuePair<string, double>(name, kv.Value));
                }

                // One "C" event is written per track per sample, and each arg becomes a series on
                // that track.
                foreach (var group in groups)
                {
                    json.WriteStartObject();
                    
                    Prop(json, "name", group.Key);
                    Prop(json, "cat", "counters");
                    Prop(json, "ph", "C");
                    Prop(json, "ts", ToMicros(tc.Counters.TimestampUtc));
                    Prop(json, "pid", tc.Counters.ProcessId);
                    json.WritePropertyName("args");
                    json.WriteStartObject();
                    
                    foreach (var kv in group.Value)
                    {
                        Prop(json, kv.Key, kv.Value);
                    }

                    json.WriteEndObject();
                    json.WriteEndObject();
                }

                // Counts samples, not the per-track events written for them.
                Stats.CounterSamples++;
            }
        }

        private void WriteLogs(JsonTextWriter json)
        {
            foreach (var lr in _logs.OrderBy(l => l.TimestampUtc))
            {
                json.WriteStartObject();
                
                // For example, logger "App.Service" at level Info gives the name "Info Service".
                Prop(json, "name", lr.Level + " " + ShortLogger(lr.Logger));
                Prop(json, "cat", "log");
                Prop(json, "ph", "i");
                Prop(json, "s", "t");
                Prop(json, "ts", ToMicros(lr.TimestampUtc));
                Prop(json, "pid", lr.ProcessId);
                // Log lines use their recorded ThreadId directly; side tracks do not apply to
                // them.
                Prop(json, "tid", lr.ThreadId);
                json.WritePropertyName("args");
                json.WriteStartObject();
                
                Prop(json, "level", lr.Level);
                Prop(json, "logger", lr.Logger);
                Prop(json, "message", lr.Message);

                json.WriteEndObject();
                json.WriteEndObject();
                Stats.LogRecords++;
            }
        }

        private static void WriteTags(JsonTextWriter json, IEnumerable<KeyValuePair<string, object>> tags, HashSet<string> reservedNames = null)
        {
            if (tags == null)
            {
                return;
            }

            foreach (var kv in tags)
            {
                // Tags with a null key are skipped, and thread tags are skipped because they only
                // name rows.
                if (kv.Key == null || kv.Key == "thread.id" || kv.Key == "thread.name")
                {
                    continue;
                }

                json.WritePropertyName(reservedNames != null && reservedNames.Contains(kv.Key) ? "tag." + kv.Key : kv.Key);

                var value = kv.Value;

                if (value == null)
                {
                    json.WriteNull();
                }
                else if (value is string || value is bool || value is int || value is long || value is double ||
                    value is float || value is decimal)
                {
                    // Strings, bools and numeric primitives keep their JSON type; any other value
                    // is written as its ToString text.
                    json.WriteValue(value);
                }
                else
                {
                    json.WriteValue(value.ToString());
                }
            }
        }
        /// <summary>
        /// This is an overlap test with inclusive bounds: a record ending exactly at FromUtc, or
        /// starting exactly at ToUtc, is kept.
        /// </summary>
        private bool InWindow(DateTime startUtc, DateTime endUtc)
        {
            if (_options.FromUtc.HasValue && endUtc < _options.FromUtc.Value)
            {
                return false;
            }

            if (_options.ToUtc.HasValue && startUtc > _options.ToUtc.Value)
            {
                return false;
            }

            return true;
        }

        private int SideTrackTid(int pid, string origin)
        {
            var key = pid + "|" + origin;

            if (!_sideTracks.TryGetValue(key, out var tid))
            {
                // A new tid is taken only for a first-seen pair, and it is named at that point so
                // WriteMetadata emits a row label.
                tid = _nextSideTrackTid++;
                _sideTracks[key] = tid;
                _threadNames[ThreadKey(pid, tid)] = origin + " commands";
            }

            return tid;
        }

        private int Tid(TraceSpan span)
        {
            // A span is looked up in the side-track map first; otherwise it falls back to the
            // span's own thread.
            return _sideTrackTids.TryGetValue(span, out var tid) ? tid : span.Activity.ThreadId;
        }

        private void RememberProcess(int pid, string resource)
        {
            // Adds an unknown pid, or fills in a name that is still null. An existing non-null
            // name is never replaced, so the first resource seen, or a synthetic registration,
            // wins.
            if (!_processNames.TryGetValue(pid, out var existing) || (existing == null && resource != null))
            {
                _processNames[pid] = resource;
            }
        }

        /// <summary>
        /// Combines pid and tid into a single key identifying a thread row.
        /// </summary>
        private static long ThreadKey(int pid, int tid)
        {
            // The uint cast stops a negative tid from sign-extending over the pid bits; for
            // example, pid 1 and tid -1 give 0x00000001FFFFFFFF.
            return ((long)pid << 32) | (uint)tid;
        }

        private static string FindTag(IEnumerable<KeyValuePair<string, object>> tags, string key)
        {
            if (tags == null)
            {
                return null;
            }

            foreach (var kv in tags)
            {
                if (kv.Key == key)
                {
                    // The first ordinally equal key wins, and a null value yields null, just as a
                    // missing tag does.
                    return kv.Value?.ToString();
                }
            }

            return null;
        }

        private static string ShortLogger(string logger)
        {
            if (string.IsNullOrEmpty(logger))
            {
                return string.Empty;
            }

            var dot = logger.LastIndexOf('.');

            // For example, "A.B.C" shortens to "C", and a name without dots is returned unchanged.
            return dot < 0 ? logger : logger.Substring(dot + 1);
        }

        private static double ToMicros(DateTime utc)
        {
            // Local times are converted to UTC; Unspecified times are taken as UTC as they stand.
            if (utc.Kind == DateTimeKind.Local)
            {
                utc = utc.ToUniversalTime();
            }

            // For example, one second after the epoch is 10000000 ticks, which gives 1000000 µs.
            return (utc - _epoch).Ticks / 10.0; //1 microsecond = 10 ticks
        }

        /// <summary>
        /// These overloads are chosen by the argument's static type, so ids and pids are written as
        /// JSON integers and timestamps as floating-point numbers.
        /// </summary>
        private static void Prop(JsonTextWriter json, string name, string value)
        {
            json.WritePropertyName(name);
            json.WriteValue(value);
        }

        private static void Prop(JsonTextWriter json, string name, int value)
        {
            json.WritePropertyName(name);
            json.WriteValue(value);
        }

        private static void Prop(JsonTextWriter json, string name, double value)
        {
            json.WritePropertyName(name);
            json.WriteValue(value);
        }
    }
}

/*
 * Holds running totals for a conversion. The filtered-span and skipped-line counts grow as input
 * is added. The span, async, event, flow, counter-sample and log counts grow during each write, so
 * they add up across repeated writes.
 */
namespace CyneRex.Diagnostic.Tracing.Perfetto
{
    /// <summary>
    /// Record of activities happend during conversion process
    /// </summary>
    public sealed class ConversionStats
    {
        public int Spans { get; internal set; }
        public int AsyncSpans { get; internal set; }
        public int SpanEvents { get; internal set; }
        public int Flows { get; internal set; }
        public int CounterSamples { get; internal set; }
        public int LogRecords { get; internal set; }
        /// <summary>
        /// Counts spans dropped at add time because they fell outside the configured time window.
        /// Counter samples and log lines outside the window are dropped without being counted.
        /// </summary>
        public int FilteredSpans { get; internal set; }
        public int SkippedLines { get; internal set; }

        public override string ToString()
        {
            return string.Format("spans={0} (async={1}), events={2}, flows={3}, counters={4}, logs={5}, filtered={6}, skipped={7}",
                Spans, AsyncSpans, SpanEvents, Flows, CounterSamples, LogRecords, FilteredSpans, SkippedLines);
        }
    }
}

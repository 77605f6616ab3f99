using System;

namespace CyneRex.Diagnostic.Tracing.Perfetto
{
	/// <summary>
	/// Pure structure class, that contains converter's config.
	/// </summary>
	public sealed class PerfettoConverterOptions
    {
		/// <summary>
        /// Drop spans/counters/logs that ended earlier than this time
		/// </summary>
        public DateTime? FromUtc { get; set; }
        
        /// <summary>
        /// Drop spans/counters/logs that started later than this time
        /// </summary>
		public DateTime? ToUtc { get; set; }
        
        /// <summary>
        /// Spans in different processes sharing a value of one of these tags are connected by a "flow" arrow
        /// </summary>
		public string[] FlowTags { get; set; } = new[] { "zp.command.id" };
		
        /// <summary>
        /// Add NLogActivityEvent in Perfetto trace file
        /// </summary>
		public bool IncludeSpanEvents { get; set; } = true;
        
        /// <summary>
        /// Operations always drawn as async
        /// </summary>
		public string[] AsyncOperations { get; set; } = new[] { "cdp.command", "network.request" };
        
        /// <summary>
        /// Spans with this tag are put into their own row per process and tag value
        /// </summary>
		public string SideTrackTag { get; set; } = "zp.command.origin";
        
        /// <summary>
        /// Offset of log timestamps from UTC, used when no offset is given for a log file
        /// </summary>
		public TimeSpan LogTimeZoneOffset { get; set; } = TimeZoneInfo.Local.BaseUtcOffset;
    }
}

/*
 * Decides for each new activity whether OpenTelemetry records it, using a shared ITracingState. A
 * child activity inherits its parent's recorded flag. A root activity is recorded when global
 * recording is on, or when its task-id tag names a task that the state reports as traced.
 * Decisions are returned as one of two shared SamplingResult instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using OpenTelemetry.Trace;

namespace CyneRex.Diagnostic.Tracing
{
    /// <summary>
    /// Custom sampler deciding per traced task whether operations of the current process are recorded.
    /// </summary>
    internal sealed class ZenvalorSampler : Sampler
    {
        /// <summary>
        /// taskIdTag is the tag key looked up on each root activity. The constructor throws if
        /// either argument is null.
        /// </summary>
        public ZenvalorSampler(ITracingState state, string taskIdTag)
        {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _taskIdTag = taskIdTag ?? throw new ArgumentNullException(nameof(taskIdTag));

            Description = nameof(ZenvalorSampler);
        }

        /// <inheritdoc/>
        public override SamplingResult ShouldSample(in SamplingParameters samplingParameters)
        {
            // If parent context exists, inherit the parent's decision.
            ActivityContext parentContext = samplingParameters.ParentContext;
            // A default TraceId means there is no parent, so the root-activity checks below apply
            // instead.
            if (parentContext.TraceId != default)
            {
                bool parentSampled = (parentContext.TraceFlags & ActivityTraceFlags.Recorded) != 0;
                return parentSampled ? _record : _drop;
            }

            // Global background sampling toggle.
            if (_state.IsRecording)
            {
                return _record;
            }

            // No tasks are being traced, skip tag scanning.
            if (_state.TracedTaskCount == 0)
            {
                // Checking the count first avoids walking the tag list when no task can match.
                return _drop;
            }

            // Identify traceTaskId tag from the current operation tags.
            string traceTaskId = FindTag(samplingParameters.Tags, _taskIdTag);
            if (traceTaskId == null || !_state.IsTaskTraced(traceTaskId))
            {
                return _drop;
            }

            return _record;
        }

        private static string FindTag(IEnumerable<KeyValuePair<string, object>> tags, string key)
        {
            if (tags == null)
            {
                return null;
            }

            foreach (KeyValuePair<string, object> tag in tags)
            {
                if (tag.Key == key)
                {
                    // Non-string values are converted with ToString before IsTaskTraced compares
                    // them.
                    return tag.Value?.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// These are created once and shared by every instance, since each holds only a decision
        /// and no attributes.
        /// </summary>
        private static readonly SamplingResult _record = new SamplingResult(SamplingDecision.RecordAndSample);
        private static readonly SamplingResult _drop = new SamplingResult(SamplingDecision.Drop);

        private readonly ITracingState _state;
        private readonly string _taskIdTag;
    }
}

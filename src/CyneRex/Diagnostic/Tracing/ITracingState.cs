namespace CyneRex.Diagnostic.Tracing
{
    /// <summary>
    /// What ZenvalorSampler asks of the process's tracing: whether everything is being recorded,
    /// how many tasks are traced and whether one task id is among them.
    /// </summary>
    public interface ITracingState
    {
        bool IsRecording { get; }
        int TracedTaskCount { get; }
        bool IsTaskTraced(string taskId);
    }
}

namespace CyneRex.TaskCore.Common.Enums
{
    /// <summary>
    /// Represents the execution outcome of a task.
    /// </summary>
    public enum TaskOutcome
    {
        /// <summary>
        /// Task has not been executed yet or execution status is unknown.
        /// </summary>
        None,
        
        /// <summary>
        /// Task completed successfully.
        /// </summary>
        Success,
        
        /// <summary>
        /// Task execution failed.
        /// </summary>
        Failure
    }
}

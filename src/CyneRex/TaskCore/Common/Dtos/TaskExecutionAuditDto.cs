using System;

namespace CyneRex.TaskCore.Common.Dtos;

/// <summary>
/// Data transfer object representing a single task execution audit record.
/// This structure contains metadata about a specific execution attempt of a task,
/// including the task identifier, unit of work identifier, port number, and execution result.
/// </summary>
[Serializable]
public struct TaskExecutionAuditDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TaskExecutionAuditDto"/> struct.
    /// </summary>
    /// <param name="taskId">The unique identifier of the executed task.</param>
    /// <param name="uowId">The unique identifier of the unit of work containing this task execution.</param>
    /// <param name="port">The port number used during task execution.</param>
    /// <param name="isSuccessExecution">Indicates whether the task execution completed successfully.</param>
    public TaskExecutionAuditDto(Guid taskId, Guid uowId, int port, bool isSuccessExecution) 
    {
        // Get-only auto-properties can only be assigned here, so a record never changes after
        // construction. A default(TaskExecutionAuditDto) skips this constructor and has
        // IsSuccessExecution false, so it reads the same as a recorded failure.
        TaskId = taskId;
        UowId = uowId;
        Port = port;
        IsSuccessExecution = isSuccessExecution;
    }

    /// <summary>
    /// Gets the unique identifier of the executed task.
    /// </summary>
    public Guid TaskId { get; }
    
    /// <summary>
    /// Gets the unique identifier of the unit of work (UoW) that contains this task execution.
    /// </summary>
    public Guid UowId { get; }
    
    /// <summary>
    /// Gets the port number used during task execution.
    /// </summary>
    public int Port { get; }
    
    /// <summary>
    /// Gets a value indicating whether the task execution completed successfully.
    /// <c>true</c> indicates success, <c>false</c> indicates failure.
    /// </summary>
    public bool IsSuccessExecution { get; }
}

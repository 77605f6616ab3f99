using System;
using System.Collections.Generic;
using CyneRex.TaskCore.Common.Dtos;

namespace CyneRex.TaskCore.Common.Interfaces.Audit;

/// <summary>
/// Service interface for retrieving task execution audit records.
/// Provides methods for querying task execution history filtered by task ID, unit of work ID, and port number.
/// </summary>
public interface ITaskExecutionAuditService
{
    /// <summary>
    /// Retrieves task execution audit records filtered by the specified criteria.
    /// All parameters are optional.
    /// </summary>
    /// <param name="taskId">Optional task identifier to filter audit records by specific task.</param>
    /// <param name="uowId">Optional unit of work identifier to filter audit records by specific UoW.</param>
    /// <param name="port">Optional port number to filter audit records by specific port.</param>
    /// <returns>
    /// A read-only collection of <see cref="TaskExecutionAuditDto"/> records matching the specified criteria.
    /// </returns>
    IReadOnlyCollection<TaskExecutionAuditDto> Get(
        Guid? taskId,
        Guid? uowId,
        int? port);
}

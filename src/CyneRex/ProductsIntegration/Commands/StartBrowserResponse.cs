/*
 * Immutable result of a browser start: the started process id and a connection string that may be
 * null.
 */
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands;

public class StartBrowserResponse : ICommandResponse
{
    public StartBrowserResponse(int processId, string? connectionString)
    {
        ProcessId = processId;
        ConnectionString = connectionString;
    }

    public int ProcessId { get; }
    public string? ConnectionString { get; }
}

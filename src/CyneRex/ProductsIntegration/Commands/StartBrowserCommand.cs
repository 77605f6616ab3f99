/*
 * Describes a request to start a browser for one integration profile, carrying its start options
 * and metadata; every value is fixed once constructed.
 */
using System.Text.Json.Serialization;
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands;

public class StartBrowserCommand : ICommand
{
    private readonly string type = nameof(StartBrowserCommand);

    public StartBrowserCommand(IntegrationProfileId profileId, StartBrowserOptions options,
        StartBrowserMetadata metadata)
    {
        ProfileId = profileId;
        Options = options;
        Metadata = metadata;
    }

    /// <summary>
    /// Serialized under "$type" with the class name, so a JSON reader can tell this command from
    /// others.
    /// </summary>
    [JsonPropertyName("$type")] public string Type => type;
    public IntegrationProfileId ProfileId { get; }
    public string? WorkspaceId { get; }
    public StartBrowserOptions Options { get; }
    public StartBrowserMetadata Metadata { get; }
}

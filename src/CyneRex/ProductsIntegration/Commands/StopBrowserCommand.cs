/*
 * Describes a request to stop the browser of one integration profile; only the profile id is
 * carried.
 */
using System.Text.Json.Serialization;
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands;

public class StopBrowserCommand : ICommand
{
    private readonly string type = nameof(StopBrowserCommand);

    public StopBrowserCommand(IntegrationProfileId profileId)
    {
        ProfileId = profileId;
    }

    /// <summary>
    /// Emitted as "$type" holding the class name, marking the command kind in JSON.
    /// </summary>
    [JsonPropertyName("$type")] public string Type => type;
    public IntegrationProfileId ProfileId { get; }
}

/*
 * Contract for working with a remote agent: listing profiles, then starting or stopping a browser
 * for a chosen profile id. Every call takes an isProjectMaker flag and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CyneRex.ProductsIntegration.Abstracts;
using CyneRex.ProductsIntegration.Commands;

namespace CyneRex.ProductsIntegration.Product;

public interface IRemoteAgentIntegration
{
    public Task<List<ProfileInfo>> GetProfilesAsync(bool isProjectMaker, CancellationToken cancellationToken);
    /// <summary>
    /// Both start and stop may complete with null instead of a response, so callers must check
    /// before reading it.
    /// </summary>
    public Task<StartBrowserResponse?> StartBrowserInstance(bool isProjectMaker, IntegrationProfileId profileId, StartBrowserOptions startBrowserOptions,
        StartBrowserMetadata startBrowserMetadata, CancellationToken cancellationToken);

    public Task<StopBrowserResponse?> StopBrowserInstance(bool isProjectMaker, IntegrationProfileId profileId,
        CancellationToken cancellationToken);
}

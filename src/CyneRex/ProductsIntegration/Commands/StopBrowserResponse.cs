/*
 * Empty response type for a stop request; it carries no data.
 */
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands;

public class StopBrowserResponse : ICommandResponse
{
}

/*
 * Event message carrying a proxy setting as a single string.
 */
namespace CyneRex.Platform.Browser.API.Events.Proxy;

public class SetProxyEvent : EventMessage
{
    public string Proxy { get; set; }
}

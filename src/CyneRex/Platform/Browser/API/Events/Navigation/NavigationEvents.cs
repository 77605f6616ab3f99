/*
 * Navigation event messages, each keyed by a TabID: the page loading status, a requested
 * navigation URL, and a URL to set.
 */
using CyneRex.Platform.Browser.API.Model;
using CyneRex.Platform.Browser.API.Model.Tab;

namespace CyneRex.Platform.Browser.API.Events.Navigation;

public class PageLoadingEvent : EventMessage
{
    public TabID TabId { get; set; }
    public PageLoadingStatus Status { get; set; }
}

public class NavigationRequestedEvent : EventMessage
{
    public TabID TabId { get; set; }
    public string Url { get; set; }
}

public class SetUrlEvent : EventMessage
{
    public string Url { get; set; }
    public TabID TabId { get; set; }
}

/*
 * Tab event messages, most keyed by a TabID: opening with a name, closing, property changes and
 * page events, plus a reset of all tabs to their default state.
 */
using CyneRex.Platform.Browser.API.Model;
using CyneRex.Platform.Browser.API.Model.Tab;

namespace CyneRex.Platform.Browser.API.Events.Tab;

public class OpenNewTabEvent : EventMessage
{
    public TabID TabId { get; set; }
    public string TabName { get; set; }
}

public class CloseTabEvent : EventMessage
{
    public TabID TabId { get; set; }
}

public class TabChangedEvent : EventMessage
{
    public TabID TabId { get; set; }
    /// <summary>
    /// Names of the tab properties that changed, held as plain strings.
    /// </summary>
    public string[] ChangedProperties { get; set; }
}

public class ResetTabsToDefaultEvent : EventMessage
{
    public bool OnlyCloseTabs { get; set; }
}

public class PageEvent : EventMessage
{
    public TabID TabId{ get; set; }
    public PageEventType Event { get; set; }
    public string Url { get; set; }
}

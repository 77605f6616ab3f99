/*
 * Reports that one host instance option was switched to a boolean value.
 */
using CyneRex.Platform.Browser.API.Model.Host;

namespace CyneRex.Platform.Browser.API.Events.Host;

public class InstanceOptionChangedEvent : EventMessage
{
    public InstanceOptions Option { get; set; }
    public bool Value { get; set; }
}

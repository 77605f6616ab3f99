/*
 * Defines the abstract base every event message derives from and the bus contract that raises such
 * messages; NullEventBus meets the contract by discarding every message.
 */
using CyneRex.Platform.Browser.API.Model;
using CyneRex.Platform.Browser.API.Model.Host;
using CyneRex.Platform.Browser.API.Model.Interactive;
using CyneRex.Platform.Browser.API.Model.Tab;

namespace CyneRex.Platform.Browser.API.Events;

public abstract class EventMessage
{
    protected EventMessage() { }
}

public interface IEventBus
{
    void Raise(EventMessage message);
}

public class NullEventBus : IEventBus
{
    /// <summary>
    /// Raising has no effect and never throws.
    /// </summary>
    public void Raise(EventMessage message)
    {
        // Do nothing
    }
}

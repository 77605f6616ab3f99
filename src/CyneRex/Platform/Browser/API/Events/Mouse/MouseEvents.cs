/*
 * Mouse event messages share one abstract base holding tab, target, client coordinates, button,
 * finder and property strings and two screenshot byte arrays.
 */
namespace CyneRex.Platform.Browser.API.Events.Mouse;

public abstract class MouseEventMessage : EventMessage
{
    public int Tab { get; set; }
    public string TabName { get; set; }
    public bool? TabIsExtension { get; set; }
    public int Target { get; set; }
    public int ClientX { get; set; }
    public int ClientY { get; set; }
    public int Button { get; set; }
    public string[] Finder { get; set; }
    public string[] Properties { get; set; }
    public byte[] MinScreenShot { get; set; }
    public byte[] MaxScreenShot { get; set; }
}

/// <summary>
/// The three concrete classes add no members, so only the runtime type separates click, context
/// menu and double click.
/// </summary>
public class ClickEventMessage : MouseEventMessage { }

public class ContextMenuEventMessage : MouseEventMessage { }

public class DblClickEventMessage : MouseEventMessage { }

/*
 * Carries a document change on a tab: its number, optional name and extension flag, a target,
 * finder strings and changed property names.
 */
namespace CyneRex.Platform.Browser.API.Events.Document;

public class DocumentChangedEventMessage : EventMessage
{
    public int Tab { get; set; }
    public string? TabName { get; set; }
    public bool? TabIsExtension { get; set; }
    public int Target { get; set; }
    public string[] Finder { get; set; }
    public string[] Properties { get; set; }
}

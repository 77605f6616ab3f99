/*
 * Event messages for interactive pauses: a wait for user action with a timeout and optional
 * project and comment, a file dialog wait with its settings, and an end event without data.
 */
using CyneRex.Platform.Browser.API.Model.Interactive;

namespace CyneRex.Platform.Browser.API.Events.Interactive;

public class WaitForUserActionEvent : EventMessage
{
    public int Timeout { get; set; }
    public string? ProjectName { get; set; }
    public string? Comment { get; set; }
}

public class FileDialogWaitEvent : EventMessage
{
    /// <summary>
    /// The tab here is a plain int, unlike the TabID type that the navigation and tab events use.
    /// </summary>
    public int TabID { get; set; }
    public int BackendNodeId { get; set; }
    public FileDialogType DialogType { get; set; }
    public string Filters { get; set; }
    public string DefaultExt { get; set; }
    public string Title { get; set; }
    public string InitialDirectory { get; set; }
    public bool UseMediaCapture { get; set; }
    public string[] AcceptTypes { get; set; }
    public string[] SelectedFiles { get; set; }
}

public class EndUserActionEvent : EventMessage { }

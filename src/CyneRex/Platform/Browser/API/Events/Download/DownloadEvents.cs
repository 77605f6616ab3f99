/*
 * Two event messages mark a download's start and finish, each carrying the suggested file name and
 * its content length as a long.
 */
namespace CyneRex.Platform.Browser.API.Events.Download;

public class InstanceDownloadFinishedEvent : EventMessage
{
    public string SuggestedName { get; set; }
    public long ContentLength { get; set; }
}

public class InstanceDownloadStartedEvent : EventMessage
{
    public string SuggestedName { get; set; }
    public long ContentLength { get; set; }
}

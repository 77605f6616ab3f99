/*
 * Holds a settable Cancel flag and has no synchronization of its own.
 */
namespace CyneRex.ZenviRex.Core.Tasks.Threads
{
    public class CancelToken
    {
        public bool Cancel { get; set; }
    }
}

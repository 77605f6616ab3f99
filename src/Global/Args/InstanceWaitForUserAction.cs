namespace Global.Args
{
    /// <summary>
    /// Raised when an instance waits for the user to act.
    /// </summary>
    public class InstanceWaitForUserAction : System.EventArgs
    {
    }
}

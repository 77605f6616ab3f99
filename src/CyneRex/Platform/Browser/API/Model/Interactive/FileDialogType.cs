namespace CyneRex.Platform.Browser.API.Model.Interactive
{
	/// <summary>
	/// The kind of file dialog that FileDialogWaitEvent waits on. No file of this build names its
	/// values.
	/// </summary>
	public enum FileDialogType
	{
	}
}

namespace CyneRex.Platform.Browser.API.Model.Host
{
	/// <summary>
	/// An option of a browser instance, as InstanceOptionChangedEvent reports it. No file of this
	/// build names its values.
	/// </summary>
	public enum InstanceOptions
	{
	}
}

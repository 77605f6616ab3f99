namespace CyneRex.ProductsIntegration.Abstracts
{
	/// <summary>
	/// A command sent to the remote agent; its "$type" field names it.
	/// </summary>
	public interface ICommand
	{
	}

	/// <summary>
	/// The remote agent's answer to a command.
	/// </summary>
	public interface ICommandResponse
	{
	}
}

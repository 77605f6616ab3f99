using System;

namespace CyneRex.Platform.API
{
	/// <summary>
	/// Gives the position of an id type among the arguments of an API call (HostID 0, TabID 1,
	/// HtmlDocumentID 2).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ArgumentOrderAttribute : Attribute
	{
		public ArgumentOrderAttribute(int order)
		{
			Order = order;
		}

		public int Order { get; }
	}
}

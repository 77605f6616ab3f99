/*
 * Immutable paging request for profile infos with optional skip and maximum counts, set once in
 * the constructor. A fixed type name is serialized under the "$type" key, and either count may
 * stay null.
 */
using System.Text.Json.Serialization;
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands
{
	public class GetProfileInfosCommand : ICommand
	{
		private readonly string _type = "CyneRex.ProductsIntegration.GetProfileInfosCommand";
		private readonly int? _skipCount;
		private readonly int? _maxResultCount;
		[JsonPropertyName("$type")]
		public string Type => _type;
		public int? SkipCount => _skipCount;
		public int? MaxResultCount => _maxResultCount;
		public GetProfileInfosCommand(int? skipCount, int? maxResultCount)
		{
			_skipCount = skipCount;
			_maxResultCount = maxResultCount;
		}
	}


}

/*
 * Builds new JSON options on each call, so enums travel as their names and property names match
 * regardless of case.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyneRex.ProductsIntegration.Abstracts
{
	public class SerializationOptions
	{
		public static JsonSerializerOptions GetSerializerOptions()
		{
			return new JsonSerializerOptions
			{
				Converters = {
				 new JsonStringEnumConverter(),
				},
				PropertyNameCaseInsensitive = true,
			};
		}
	}
}

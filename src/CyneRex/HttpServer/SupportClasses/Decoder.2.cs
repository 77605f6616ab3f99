/*
 * Turns URI-escaped text into plain text, after first making forward slashes backslashes.
 */
using System.Text;

namespace CyneRex.HttpServer.SupportClasses
{
	internal class Decoder : System.Uri
	{
		public Decoder(string uriString)
			: base(uriString)
		{
		}

		public string Decode(string str)
		{
			return UnescapeDataString(str.Replace(@"/", @"\"));
		}
	}
}

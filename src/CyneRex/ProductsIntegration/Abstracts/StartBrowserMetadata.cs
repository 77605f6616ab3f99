/*
 * Holds one settable string naming the supported browser version.
 */
namespace CyneRex.ProductsIntegration.Abstracts
{
   public class StartBrowserMetadata
   {
      public string SupportedBrowserVersion { get; set; }
   }
}

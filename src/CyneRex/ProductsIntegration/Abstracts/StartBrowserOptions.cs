/*
 * Options object with a single settable desktop name string.
 */
namespace CyneRex.ProductsIntegration.Abstracts
{
   public class StartBrowserOptions
   {
      public string DesktopName { get; set; }
   }
}

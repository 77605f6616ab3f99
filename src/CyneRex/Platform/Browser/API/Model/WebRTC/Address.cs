/*
 * A plain holder for three address strings with no logic; each stays null until set.
 */
namespace CyneRex.Platform.Browser.API.Model.WebRTC
{
    public class Address
    {
        #region Properties
        
        public string ipv4Address { get; set; }
        
        public string ipv6Address { get; set; }
        
        public string ipv4Nat { get; set; }
        
        #endregion
    }
}

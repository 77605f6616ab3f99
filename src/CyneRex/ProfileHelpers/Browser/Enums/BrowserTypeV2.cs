/*
 * Data-contract enum of five browser families, numbered 0 to 4 in order.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Browser.Enums
{
    [DataContract]
    public enum BrowserTypeV2
    {
        Firefox,
        Chrome,
        Edge,
        Opera,
        Safari
    }
}

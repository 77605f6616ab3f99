/*
 * Data-contract enum of seven browser kinds, numbered 0 to 6 in declaration order.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Enums
{
    [DataContract]
    public enum BrowsersType
    {
        Chrome,
        FireFox,
        IE,
        Safari,
        Opera,
        OperaMini,
        AndroidWeb
    }
}

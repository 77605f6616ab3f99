/*
 * Data-contract enum of five operating systems, numbered 0 to 4 in order.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Browser.Enums
{
    [DataContract]
    public enum OsTypeV2
    {
        Windows,
        Linux,
        MacOS,
        Android,
        iOS
    }
}

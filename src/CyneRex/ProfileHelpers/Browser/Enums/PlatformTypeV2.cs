/*
 * Data-contract enum of three device form factors, numbered 0 to 2.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Browser.Enums
{
    [DataContract]
    public enum PlatformTypeV2
    {
        Desktop,
        Tablet,
        Mobile
    }
}

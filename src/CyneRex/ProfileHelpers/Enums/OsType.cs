/*
 * Data-contract enum of nine operating system kinds, with separate Windows editions and a generic
 * Mobile, numbered 0 to 8.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Enums
{
    [DataContract]
    public enum OsType
    {
        Android,

        IOS,

        Linux,

        MacOs,

        Mobile,

        Windows7,

        WindowsMobile,

        WindowsVista,

        WindowsXp
    }
}

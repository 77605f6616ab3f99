/*
 * Data-contract enum of five device kinds, numbered 0 to 4 in order.
 */
using System.Runtime.Serialization;

namespace CyneRex.ProfileHelpers.Enums
{
    [DataContract]
    public enum DevicesType
    {
        Mobile,
        Leptop,
        Desktop,
        Notebook,
        Smartphone
    }
}

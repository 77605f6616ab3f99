using System.Runtime.Serialization;
using CyneRex.ProfileHelpers;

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

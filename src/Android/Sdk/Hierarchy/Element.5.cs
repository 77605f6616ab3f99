using NortaRia.Interface;
using System.Xml.Serialization;

namespace Android.Sdk.Hierarchy
{
    /// <summary>
    /// Base for hierarchy elements; ParentId links a node to its parent by ElementId.
    /// </summary>
    public abstract class Element : IElement
    {
        /// <summary>
        /// Element id.
        /// </summary>
        public int ElementId { get; set; }

        /// <summary>
        /// Parent element id.
        /// </summary>
        public int ParentId { get; set; }
    }
}

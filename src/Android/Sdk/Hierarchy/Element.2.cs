using System.Diagnostics.CodeAnalysis;
using NortaRia.Interface;

namespace Android.Sdk.Hierarchy
{
    /// <summary>
    /// Represents any element that can be the subject of search in hierarchy.
    /// </summary>
    public abstract class Element : IElement
    {
        /// <summary>
        /// Initializes a new instance of the element.
        /// </summary>
        protected Element()
        {
        }


        /// <inheritdoc cref="IElement.ElementId" />
        public int ElementId { get; set; }

        /// <inheritdoc cref="IElement.ParentId" />
        public int ParentId { get; set; }
    }
}

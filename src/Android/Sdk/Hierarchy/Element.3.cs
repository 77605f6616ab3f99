/*
 * Abstract IElement base that holds settable integer ids for an element and for its parent.
 */
using NortaRia.Interface;

namespace Android.Sdk.Hierarchy
{
    public abstract class Element : IElement
    {
        protected Element()
        {
        }
        
        public int ElementId { get; set; }
        public int ParentId { get; set; }
    }
}

using System.Xml.Serialization;
using Android.Sdk.Adb;
using Android.Sdk.Shared;
using AW = NortaRia.Interface;

namespace Android.Sdk.Hierarchy
{
  public abstract class Element : AW.IElement
  {
    
    /// <summary>
    /// The unique id.
    /// </summary>
    public int ElementId { get; set; }

    /// <summary>
    /// Holds an ElementId of another element, linking this element to its parent in the hierarchy.
    /// </summary>
    public int ParentId { get; set; }

    /// <summary>
    /// Initializes a new instance of <see cref="T:Android.Sdk.Hierarchy.Element" />.
    /// </summary>
    protected Element()
    {
    }
  }
}

/*
 * Identifies an element by combining a tab, document and element identifier. Two paths are equal
 * when all three parts compare equal through their own == operators, each of which matches by Id,
 * so a path built from fresh identifier objects still equals one built from others.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model 
{
	public class HtmlElementPath : IEquatable<CyneRex.Platform.Browser.API.Model.HtmlElementPath>
	{
		public CyneRex.Platform.Browser.API.Model.TabID tab { get; set; }
        public CyneRex.Platform.Browser.API.Model.HtmlDocumentID document { get; set; }
		public CyneRex.Platform.Browser.API.Model.HtmlElementID element { get; set; }
		
		public override int GetHashCode()
		{
			// Each part must be non-null here because its GetHashCode is called directly, although
			// == accepts null parts. Equal paths hash alike since every part hashes by Id.
			return this.tab.GetHashCode() ^ this.document.GetHashCode() ^ this.element.GetHashCode();
		}
		
		public override bool Equals(Object obj)
		{
			return Equals(obj as CyneRex.Platform.Browser.API.Model.HtmlElementPath);
		}
		
		public bool Equals(CyneRex.Platform.Browser.API.Model.HtmlElementPath other)
		{
			return this == other;
		}
		
        public static bool operator ==(CyneRex.Platform.Browser.API.Model.HtmlElementPath x, CyneRex.Platform.Browser.API.Model.HtmlElementPath y)
        {
            if ((object)x == null) 
            {
                return (object)y == null;
            }

            // A null part equals only a null part in the same position, because each identifier's
            // == treats two nulls as equal.
            return (object)y != null && x.tab == y.tab && x.document == y.document && x.element == y.element;
        }
		
        public static bool operator !=(CyneRex.Platform.Browser.API.Model.HtmlElementPath x, CyneRex.Platform.Browser.API.Model.HtmlElementPath y)
        {
            return !(x == y);
        }
	}
}

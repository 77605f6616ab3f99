/*
 * Wraps an integer in a reference type that matches by value. Equals, ==, != and GetHashCode all
 * depend only on Id, so distinct instances holding the same Id count as the same document, and
 * null equals only null.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model 
{
	[CyneRex.Platform.API.ArgumentOrder(2)]
	public class HtmlDocumentID : IEquatable<CyneRex.Platform.Browser.API.Model.HtmlDocumentID>
	{
		public int Id { get; set; }
		
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}
		
		public override bool Equals(Object obj)
		{
			return Equals(obj as CyneRex.Platform.Browser.API.Model.HtmlDocumentID);
		}


		public bool Equals(CyneRex.Platform.Browser.API.Model.HtmlDocumentID other)
		{
			return this == other;
		}

        public static bool operator ==(CyneRex.Platform.Browser.API.Model.HtmlDocumentID x, CyneRex.Platform.Browser.API.Model.HtmlDocumentID y)
        {
            // The object casts check references, so this operator is not re-entered. When x is
            // null the result is whether y is also null.
            if ((object)x == null) 
            {
                return (object)y == null;
            }

            return (object)y != null && x.Id == y.Id;
        }
		
        public static bool operator !=(CyneRex.Platform.Browser.API.Model.HtmlDocumentID x, CyneRex.Platform.Browser.API.Model.HtmlDocumentID y)
        {
            return !(x == y);
        }
	}
}

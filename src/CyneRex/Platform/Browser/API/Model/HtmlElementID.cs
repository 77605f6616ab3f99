/*
 * Wraps an integer in a reference type that compares by value. Every equality path funnels into
 * the == operator, which matches on Id alone, and the hash is the Id's hash, so equal instances
 * hash alike.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model 
{
	public class HtmlElementID : IEquatable<CyneRex.Platform.Browser.API.Model.HtmlElementID>
	{
		public int Id { get; set; }
		
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}
		
		public override bool Equals(Object obj)
		{
			return Equals(obj as CyneRex.Platform.Browser.API.Model.HtmlElementID);
		}
		
		public bool Equals(CyneRex.Platform.Browser.API.Model.HtmlElementID other)
		{
			return this == other;
		}
		
        public static bool operator ==(CyneRex.Platform.Browser.API.Model.HtmlElementID x, CyneRex.Platform.Browser.API.Model.HtmlElementID y)
        {
            // The object casts keep these null checks from calling this operator recursively. Two
            // nulls are equal, and a single null is not.
            if ((object)x == null) 
            {
                return (object)y == null;
            }

            return (object)y != null && x.Id == y.Id;
        }
		
        public static bool operator !=(CyneRex.Platform.Browser.API.Model.HtmlElementID x, CyneRex.Platform.Browser.API.Model.HtmlElementID y)
        {
            return !(x == y);
        }
	}
}

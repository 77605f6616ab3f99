/*
 * Wraps an integer in a reference type whose equality depends only on Id. Equals, == and != agree
 * with each other, GetHashCode hashes the same Id, and a null compares equal only to another null.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model 
{
	[CyneRex.Platform.API.ArgumentOrder(1)]
	public class TabID : IEquatable<CyneRex.Platform.Browser.API.Model.TabID>
	{
		/// <summary>
		/// Id is mutable and drives the hash, so it must not change while the instance is a key in
		/// a hashed collection.
		/// </summary>
		public int Id { get; set; }
		
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}
		
		public override bool Equals(Object obj)
		{
			return Equals(obj as CyneRex.Platform.Browser.API.Model.TabID);
		}
		
		public bool Equals(CyneRex.Platform.Browser.API.Model.TabID other)
		{
			return this == other;
		}
		
        public static bool operator ==(CyneRex.Platform.Browser.API.Model.TabID x, CyneRex.Platform.Browser.API.Model.TabID y)
        {
            // The object casts force reference null checks, so this operator does not call itself.
            if ((object)x == null) 
            {
                return (object)y == null;
            }

            return (object)y != null && x.Id == y.Id;
        }
		
        public static bool operator !=(CyneRex.Platform.Browser.API.Model.TabID x, CyneRex.Platform.Browser.API.Model.TabID y)
        {
            return !(x == y);
        }
	}
}

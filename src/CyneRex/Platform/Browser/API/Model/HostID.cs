/*
 * Wraps an integer in a reference type whose equality and hashing depend only on Id. Two separate
 * instances with the same Id compare equal under ==, Equals and in hashed collections, and null
 * equals only null.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model 
{
	[CyneRex.Platform.API.ArgumentOrder(0)]
	public class HostID : IEquatable<CyneRex.Platform.Browser.API.Model.HostID>
	{
		/// <summary>
		/// The hash follows Id, so changing Id while the instance sits in a hashed collection makes
		/// it unfindable there.
		/// </summary>
		public int Id { get; set; }
		
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}
		
		public override bool Equals(Object obj)
		{
			return Equals(obj as CyneRex.Platform.Browser.API.Model.HostID);
		}
		
		public bool Equals(CyneRex.Platform.Browser.API.Model.HostID other)
		{
			return this == other;
		}
		
        public static bool operator ==(CyneRex.Platform.Browser.API.Model.HostID x, CyneRex.Platform.Browser.API.Model.HostID y)
        {
            // Casting to object makes this a reference null check, so it does not call this
            // operator again.
            if ((object)x == null) 
            {
                return (object)y == null;
            }

            return (object)y != null && x.Id == y.Id;
        }
		
        public static bool operator !=(CyneRex.Platform.Browser.API.Model.HostID x, CyneRex.Platform.Browser.API.Model.HostID y)
        {
            return !(x == y);
        }
	}
}

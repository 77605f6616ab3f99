/*
 * Holds a mutable name and value pair compared by content. ToString joins the two with a colon,
 * and Equals and GetHashCode both use both strings, so equal pairs get equal hashes.
 */
using System.Runtime.CompilerServices;

namespace Android.Sdk.Hierarchy
{
	public class Property
	{
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public string Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return Name + ":" + Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			// Comparing exact runtime types stops a subclass instance from equaling a base
			// instance.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			Property property = (Property)obj;
			return Name == property.Name && Value == property.Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			int hash = 5;
			// A null string adds zero, so a pair with both strings null hashes to 61 * (61 * 5) =
			// 18605.
			hash = 61 * hash + (Name != null ? Name.GetHashCode() : 0);
			hash = 61 * hash + (Value != null ? Value.GetHashCode() : 0);
			return hash;
		}
	}
}

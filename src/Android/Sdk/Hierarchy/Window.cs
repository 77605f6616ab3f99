/*
 * Holds a window's name and id. Both are set once by the constructor and are read-only outside the
 * class.
 */
using System.Runtime.CompilerServices;

namespace Android.Sdk.Hierarchy
{
	public class Window
	{
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set;
		}

		public string Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Window(string name, string id)
		{
			Name = name;
			Id = id;
		}
	}
}

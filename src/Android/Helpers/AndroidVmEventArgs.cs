/*
 * Carries a name with an event; the constructor sets it once, null included, and it is only
 * exposed for reading.
 */
using System;
using System.Runtime.CompilerServices;

namespace Android.Helpers
{
    public class AndroidVmEventArgs : System.EventArgs
    {
        private readonly string _name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AndroidVmEventArgs(string name)
        {
            this._name = name;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this._name;
        }
    }
}

/*
 * Event-argument payloads: a wait-for-user-action type that adds a comment and a timeout to its
 * base, a progress type holding a clamped percentage, and a screen-change type whose full flag is
 * fixed at construction.
 */
using System;
using System.Runtime.CompilerServices;

namespace Android.EventArgs
{
    public class DroidInstanceWaitForUserAction : Global.Args.InstanceWaitForUserAction
    {
        private string _comment;
        private int _timeout;

        public string Comment
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this._comment;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this._comment = value;
        }

        public int Timeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this._timeout;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this._timeout = value;
        }
    }

    public class ProgressEventArgs : System.EventArgs
    {
        private int _percent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProgressEventArgs(int percent)
        {
            this.Percent = percent;
        }

        public int Percent
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this._percent;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Out-of-range values are clamped, not rejected: -5 stores 0 and 150 stores 100.
                // The constructor also goes through this setter, so it clamps too.
                if (value < 0)
                    value = 0;
                if (value > 100)
                    value = 100;
                this._percent = value;
            }
        }
    }

    public class ScreenChangedEventArgs : System.EventArgs
    {
        private bool _full;

        public bool Full
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this._full;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => this._full = value;
        }

        /// <summary>
        /// The setter is private, so Full cannot change after construction; omitting the argument
        /// gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScreenChangedEventArgs(bool full = true)
        {
            this.Full = full;
        }
    }
}

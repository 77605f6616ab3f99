/*
 * Event payload classes for Android-related notifications about loading state, touch actions, UI
 * item changes and proxy changes. Each class stores its constructor arguments in properties with
 * private setters, so handlers get values they cannot replace. The touch payload's Cancel flag is
 * the one exception and stays writable by handlers.
 */
using System;
using System.Collections.Generic;
using NortaRia.Interface;

namespace Android.EventArgs
{
    public class AndroidLoadingEventArgs : System.EventArgs
    {
        public bool Loading { get; private set; }

        public AndroidLoadingEventArgs(bool loading)
        {
            Loading = loading;
        }
    }

    public class AndroidTouchEventArgs : System.EventArgs
    {
        public Android.Enum.TouchType TouchType { get; private set; }

        /// <summary>
        /// Unlike the other properties, this has a public setter, so a handler can change it on the
        /// arguments instance it receives.
        /// </summary>
        public bool Cancel { get; set; }

        public object Param { get; private set; }

        public AndroidTouchEventArgs(Android.Enum.TouchType touchType, object param)
        {
            TouchType = touchType;
            Param = param;
        }
    }

    public class AndroidUiItemsChangingEventArgs : System.EventArgs
    {
        public bool IsChanging { get; private set; }

        public AndroidUiItemsChangingEventArgs(bool value)
        {
            IsChanging = value;
        }
    }

    public class AndroidUiItemsChangedEventArgs : System.EventArgs
    {
        public List<IElement> Elements { get; private set; }

        public AndroidUiItemsChangedEventArgs(List<IElement> elements)
        {
            // Stores the caller's list reference rather than a copy, so later changes to that list
            // show through Elements.
            Elements = elements;
        }
    }

    public class ProxyChangedEventArgs : System.EventArgs
    {
        public string ProxyString { get; private set; }

        public ProxyChangedEventArgs(string proxyString)
        {
            ProxyString = proxyString;
        }
    }
}

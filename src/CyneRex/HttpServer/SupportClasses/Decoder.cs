/*
 * Wraps Uri to percent-decode strings after turning HTML-escaped ampersands back into plain ones.
 */
using System;
using System.Text;

namespace CyneRex.HttpServer.SupportClasses
{
    class Decoder : Uri
    {
        public Decoder(string uriString) : base(uriString)
        {
        }

        public string Decode(string str)
        {
            return Uri.UnescapeDataString(str.Replace("&amp;", "&"));
        }
    }
}

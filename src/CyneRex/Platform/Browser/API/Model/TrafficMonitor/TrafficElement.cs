/*
 * Records one traffic entry with request, timing and proxy fields. Its identity is the Index
 * alone: Equals and GetHashCode ignore every other property.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model.TrafficMonitor
{
    public class TrafficElement : IEquatable<TrafficElement>
    {
        #region Properties
        
        public long Index { get; set; }
        
        public uint Status { get; set; }
        
        public double Time { get; set; }
        
        public uint Result { get; set; }
        
        public string Method { get; set; }
        
        public string Url { get; set; }
        
        public string Domain { get; set; }
        
        public int TimeMs { get; set; }
        
        public string Winaddr { get; set; }
        
        public string ProxyProtocol { get; set; }
        
        public string ProxyLogin { get; set; }
        
        public string ProxyPassword { get; set; }
        
        public string ProxyAddress { get; set; }
        
        public string ProxyPort { get; set; }
        
        public string FullProxyInfo { get; set; }
        #endregion

        #region IEquatable

        public bool Equals(TrafficElement other)
        {
            if (other == null) return false;
            else return Index == other.Index;
        }

        public override int GetHashCode()
        {
            // The cast keeps only the low 32 bits, so 1 and 4294967297 share a hash but Equals
            // still tells them apart.
            return (int)Index;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Both operands are object here, so == compares references.
            if (this == obj) return true;

            return Equals(obj as TrafficElement);
        }

        #endregion
    }
}

/*
 * Stores a proxy entry whose Ip and Port share the packed 64-bit ipPort value, with Ip in the low
 * 32 bits and Port above it, alongside a Url string. Writing Ip or Port blanks the Url, while
 * writing a non-empty Url replaces the packed value with the Url's hash. So the last setter called
 * decides what Ip and Port return, and Clone and Update copy Url after Ip and Port.
 */
using System;
using System.Runtime.CompilerServices;

namespace ProxyChecker2.Proxies
{
    public class NewProxyDataIpv6 : NewProxyData
    {
        string url;
        public override ushort Port
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Port sits from bit 32 upward; the cast keeps only its lowest 16 bits.
                return (ushort) (IpPort >> 32);
            }
            set
            {
                url = "";
                // Reuses the current low 32 bits from Ip; for example Port 8080 with Ip 1 gives
                // (8080 << 32) + 1.
                ipPort = ((long) value << 32) + this.Ip;
            }
        }
        public override uint Ip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (uint)(this.IpPort & 0xFFFFFFFF);
            }
            set
            {
                url = "";
                // The mask clears the low 32 bits and keeps the port half before the new address
                // is added.
                ipPort = (ipPort & (~0xFFFFFFFFL)) + (long) value;
            }
        }
        public string Url
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return url;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                url = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // The hash overwrites the whole packed value, so Ip and Port then return parts
                    // of the hash; a null or empty Url leaves the packed value as it was.
                    this.ipPort = value.GetHashCode();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object Clone()
        {
            var data = new NewProxyDataIpv6();
            data.Rid = this.Rid;
            data.Ip = this.Ip;
            data.Port = this.Port;
            // Must come after Ip and Port, whose setters blank url, so a non-empty Url is what
            // survives in the copy.
            data.Url = this.Url;
            data.RealIp = this.RealIp;
            data.Login = this.Login;
            data.Password = this.Password;
            data.IsProcessing = this.IsProcessing;
            data.NextCheckTime = this.NextCheckTime;
            data.LastCheckTime = this.LastCheckTime;
            data.LastUsingTime = this.LastUsingTime;
            data.LastUsingTimeUsed = this.LastUsingTimeUsed;
            data.Rating = this.Rating;
            return data;
        }

        /// <summary>
        /// Copies state in the same order as Clone, but leaves Login, Password and Rating
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(NewProxyDataIpv6 proxyData)
        {
            Rid = proxyData.Rid;
            this.Ip = proxyData.Ip;
            this.Port = proxyData.Port;
            this.Url = proxyData.Url;
            RealIp = proxyData.RealIp;
            IsProcessing = proxyData.IsProcessing;
            LastCheckTime = proxyData.LastCheckTime;
            this.NextCheckTime = proxyData.NextCheckTime;
            this.LastUsingTime = proxyData.LastUsingTime;
            LastUsingTimeUsed = proxyData.LastUsingTimeUsed;
        }
		
		public NewProxyDataIpv6()
        {
        }
	}
}

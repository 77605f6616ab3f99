/*
 * Splits proxy strings into protocol, host, port and optional login and password. The main
 * ParseProxyString strips a scheme prefix, detects credentials with a regex and splits them off at
 * the last @, then reads host:port, reporting success only when a nonzero port results. The other
 * overloads wrap it, and GetProxyWithoutCredentials reuses the same helpers to return only the
 * host:port part.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Net.Sockets;

namespace CyneRex.Platform.Browser.API.Model.Proxy
{
    public static class ProxyHelper
    {
        #region Fields

        /// <summary>
        /// The pattern is unanchored: it succeeds when the text has a colon, then an @, then a
        /// colon followed by digits, e.g. "u:p@h:8080".
        /// </summary>
        private const string PROXY_WITH_CREDENTIALS_PATTERN = @".*:.*@.*:\d+";

        /// <summary>
        /// The lookbehind returns only the digits after "]:", so "[::1]:8080" yields "8080".
        /// </summary>
        private const string PORT_V6 = @"(?<=\[[^\]]+\]:)\d+";

        #endregion
        
        #region Public static


        /// <summary>
        /// Success depends only on the whole string parsing as an IPv6 address. The port is then
        /// read from a bracketed "]:digits" suffix and stays 0 when there is none or it does not
        /// parse.
        /// </summary>
        public static bool ParseProxyV6String(string proxy, out string ip, out int port)
        {
            ip = string.Empty;
            port = 0;
            IPAddress ipAddress;
            if (IPAddress.TryParse(proxy, out ipAddress) && ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                ip = ipAddress.ToString();
                Regex regex = new Regex(PORT_V6);
                Match match = regex.Match(proxy);
                if (match.Success)
                {
                    int.TryParse(match.Value, out port);
                }
            }
            return !string.IsNullOrWhiteSpace(ip);
        }

        public static bool ParseProxyString(string proxy, out ProxyProtocolV4 proxyType, out string ip, out int port, out string login, out string pass, out bool needProxyAuth, bool throwError = true)
        {
            try
            {
                proxyType = ProxyProtocolV4.HTTP;
                ip = login = pass = string.Empty;
                port = 0;
                needProxyAuth = false;
                // An empty string, null, or the literal "without" returns false with every out
                // value at its default.
                if (!String.IsNullOrEmpty(proxy) && proxy != "without")
                {
                    proxy = proxy.Trim();

                    // The scheme decides proxyType. Any unknown or missing scheme leaves HTTP and
                    // the text unchanged.
                    string sProxyWithoutProtocol = GetProxyWithoutProtocol(proxy, out proxyType);

                    if (new Regex(PROXY_WITH_CREDENTIALS_PATTERN).Match(sProxyWithoutProtocol).Success)
                    {
                        needProxyAuth = true;
                        string sCredentials;
                        string sCorrectProxy;
                        SplitProxyWithCredentials(sProxyWithoutProtocol, out sCredentials, out sCorrectProxy);

                        // The credentials must split into exactly two pieces. For "a:b:c@h:1"
                        // there are three, so "a" lands in ip and the call returns false.
                        var loginAndPass = sCredentials.Split(':');
                        if (loginAndPass.Length != 2)
                        {
                            if (loginAndPass.Length > 0)
                            {
                                ip = loginAndPass[0];
                            }

                            return false;
                        }

                        login = loginAndPass[0];
                        pass = loginAndPass[1];
                        var hostAndPort = sCorrectProxy.Split(':');
                        ip = hostAndPort[0];
                        // A non-numeric port makes Convert.ToInt32 throw, and a host without a
                        // colon makes the index fail. Both go to the catch block.
                        port = Convert.ToInt32(hostAndPort[1]);
                    }
                    else
                    {
                        var hostAndPort = sProxyWithoutProtocol.Split(':');
                        ip = hostAndPort[0];

                        // ip is assigned before this check, so a caller still gets the host text
                        // on this failure path.
                        if (hostAndPort.Length != 2)
                        {
                            return false;
                        }

                        port = Convert.ToInt32(hostAndPort[1]);
                    }

                    // A parsed port of 0, as in "h:0", counts as failure.
                    if (port == 0)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                // With the default throwError the exception reaches the caller. Otherwise every
                // out value is reset and false is returned.
                if (throwError) throw;

                proxyType = ProxyProtocolV4.HTTP;
                ip = login = pass = string.Empty;
                port = 0;
                needProxyAuth = false;
                return false;
            }
        }

        /// <summary>
        /// The protocol comes out as the lowercased enum name. This overload keeps throwError at
        /// its default, so malformed input throws.
        /// </summary>
        public static bool ParseProxyString(string proxy, out string proxyType, out string ip, out int port, out string login, out string pass, out bool needProxyAuth)
        {
            ProxyProtocolV4 protocol;
            bool result = ParseProxyString(proxy, out protocol, out ip, out port, out login, out pass, out needProxyAuth);
            proxyType = protocol.ToString().ToLower();
            return result;
        }

        /// <summary>
        /// It also keeps throwError at its default, so a bad port throws rather than returning
        /// false.
        /// </summary>
        public static bool ParseProxyString(string proxy, out string ip, out int port)
        {
            ProxyProtocolV4 protocol;
            string login;
            string pass;
            bool needProxyAuth;
            return ParseProxyString(proxy, out protocol, out ip, out port, out login, out pass, out needProxyAuth);
        }
        
        public static string GetProxyWithoutCredentials(string proxy)
        {
            if (!string.IsNullOrEmpty(proxy))
            {
                ProxyProtocolV4 proxyType;
                string sProxyWithoutProtocol = GetProxyWithoutProtocol(proxy, out proxyType);
                if (new Regex(PROXY_WITH_CREDENTIALS_PATTERN).Match(sProxyWithoutProtocol).Success)
                {
                    string sCorrectProxy;
                    string sCredentials;
                    // The out arguments are bound in reverse of their variable names: the returned
                    // variable receives the text after the last @.
                    SplitProxyWithCredentials(sProxyWithoutProtocol, out sCorrectProxy, out sCredentials);
                    return sCredentials;
                }
                else
                {
                    return sProxyWithoutProtocol;
                }
            }

            return string.Empty;
        }

        #endregion

        #region Private static functions

        private static string GetProxyWithoutProtocol(string proxy, out ProxyProtocolV4 proxyType)
        {
            proxyType = ProxyProtocolV4.HTTP;
            string proxyWithoutProtocol = proxy;

            if (proxy.ToLower().StartsWith("socks4://"))
            {
                proxyType = ProxyProtocolV4.SOCKS4;
                proxyWithoutProtocol = proxy.Substring(9);
            }
            else if (proxy.ToLower().StartsWith("socks5://"))
            {
                proxyType = ProxyProtocolV4.SOCKS5;
                proxyWithoutProtocol = proxy.Substring(9);
            }
            else if (proxy.ToLower().StartsWith("socks://"))
            {
                proxyType = ProxyProtocolV4.SOCKS4;
                proxyWithoutProtocol = proxy.Substring(8);
            }
            else if (proxy.ToLower().StartsWith("http://"))
            {
                proxyType = ProxyProtocolV4.HTTP;
                proxyWithoutProtocol = proxy.Substring(7);
            }

            return proxyWithoutProtocol;
        }

        private static void SplitProxyWithCredentials(string proxyWithoutProtocol, out string credentials, out string proxyWithoutCredentials)
        {
            credentials = proxyWithoutCredentials = string.Empty;
            // LastIndexOf keeps any earlier @ in the credentials: "u:p@ss@h:80" gives "u:p@ss" and
            // "h:80". With no @ both outputs stay empty.
            var index = proxyWithoutProtocol.LastIndexOf('@');
            if (index >= 0)
            {
                credentials = proxyWithoutProtocol.Substring(0, index);
                proxyWithoutCredentials = proxyWithoutProtocol.Substring(index + 1);
            }
        }

        #endregion
    }
}

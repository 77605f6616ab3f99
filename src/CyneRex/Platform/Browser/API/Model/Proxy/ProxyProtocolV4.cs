namespace CyneRex.Platform.Browser.API.Model.Proxy
{
    /// <summary>
    /// Протокол прокси-сервера
    /// </summary>
    public enum ProxyProtocolV4
    {
        /// <summary>
        /// HTTP is 0. SOCKS4 is set to 4 and SOCKS5 follows as 5, so the numbers do not run 0, 1,
        /// 2.
        /// </summary>
        HTTP,           
        SOCKS4 = 4,
        SOCKS5
    }
}

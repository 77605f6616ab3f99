namespace CyneRex.InterfacesLibrary.ProxyTrafficInfo
{
    /// <summary>
    /// Нормализация host-ключей прокси.
    /// </summary>
    public static class ProxyKeyNormalizer
    {
        /// <summary>
        /// Нормализует прокси-строку:
        /// 1) срезает user:pass для прокси с авторизацией (последний '@' в строке — userinfo);
        /// 2) приводит к lowercase;
        /// 3) для http отбрасывает дефолтный порт :80, для https — :443.
        /// </summary>
        public static string NormalizeKey(string proxy)
        {
            if (string.IsNullOrEmpty(proxy))
            {
                return string.Empty;
            }

            int at = proxy.LastIndexOf('@');
            if (at >= 0)
            {
                int schemeEnd = proxy.IndexOf("://", System.StringComparison.Ordinal);
                proxy = (schemeEnd >= 0 ? proxy.Substring(0, schemeEnd + 3) : string.Empty) + proxy.Substring(at + 1);
            }

            proxy = proxy.ToLowerInvariant();

            if (proxy.StartsWith("http://") && proxy.EndsWith(":80"))
            {
                proxy = proxy.Substring(0, proxy.Length - 3);
            }
            else if (proxy.StartsWith("https://") && proxy.EndsWith(":443"))
            {
                proxy = proxy.Substring(0, proxy.Length - 4);
            }

            return proxy;
        }
    }
}

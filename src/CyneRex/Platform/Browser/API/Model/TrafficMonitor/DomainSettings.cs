/*
 * Decides whether a url belongs to a configured domain. When IsRegex is set, Domain is compiled
 * lazily into a cached regex and matched against the whole url. Otherwise the url's host is
 * compared label by label against Domain from the right, so subdomains match. Setting Domain
 * clears the cached regex.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;

namespace CyneRex.Platform.Browser.API.Model.TrafficMonitor
{
    public class DomainSettings
    {
        #region Fields

        /// <summary>
        /// This cache is built on the first regex match and reset whenever Domain changes.
        /// </summary>
        private Regex _regex;

        private string _domain;

        #endregion

        #region Properties

        [DataMember]
        public string Domain
        {
            get
            {
                return this._domain;
            }
            set
            {
                this._domain = value;
                // Clearing the cache forces IsMatch to recompile from the new Domain.
                this._regex = null;
            }
        }
        
        [DataMember]
        public bool IsRegex { get; set; }
        #endregion
        
        #region Public



        /// <summary>
        /// Returns true if url is match to current domain
        /// </summary>
        public bool IsMatch(string url)
        {
            if (this.IsRegex)
            {
                if (this._regex == null)
                {
                    try
                    {
                        this._regex = new Regex(this.Domain);
                    }
                    catch
                    {
                        // An invalid pattern falls back to matching Domain as literal text, e.g.
                        // "a(b" then matches the substring "a(b".
                        this._regex = new Regex(Regex.Escape(this.Domain));
                    }
                }
                // The regex is unanchored, so it matches anywhere in the full url, not just the
                // host.
                return this._regex.IsMatch(url);
            }
            // A relative or malformed url makes the Uri constructor throw, and nothing here
            // catches that.
            Uri uri = new Uri(url);
            return DomainSettings.CheckSubDomain(uri.Host, this.Domain);
        }
        #endregion
        
        #region Public static
        
        public static bool CheckSubDomain(string url, string domain)
        {
            try
            {
                string[] urlLabels = url.Split(new string[]
                {
                    "."
                }, StringSplitOptions.RemoveEmptyEntries);
                string[] domainLabels = domain.Split(new string[]
                {
                    "."
                }, StringSplitOptions.RemoveEmptyEntries);
                if (domainLabels.Length > urlLabels.Length)
                {
                    return false;
                }
                int offset = urlLabels.Length - domainLabels.Length;
                int label = domainLabels.Length - 1;
                while (label >= 0)
                {
                    if (!domainLabels[label].Equals(urlLabels[label + offset], StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                    label--;
                }
                return true;
            }
            catch
            {
                // Any exception, for instance from a null argument, yields false.
                return false;
            }
        }
        #endregion
    }
}

/*
 * Holds a browser-profile filter as JSON text fields and edits its version map in place. Browsers
 * and BrowsersVersions must each hold a JSON object keyed by browser name. FixVersions adds
 * default entries for browsers missing from the version map and saves the prior text.
 * ResolveEngineVersions rewrites entries flagged isEngine, and RestoreVersions puts the saved text
 * back. Equality and hashing compare only the four text fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyneRex.ProfileHelpers.Browser.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyneRex.ProfileHelpers.Browser
{

    [Serializable]
    public class BrowserProfileFilter
    {
        public string Browsers { get; set; }
        public string BrowsersVersions { get; set; }
        public string OperationSystems { get; set; }
        public string Platforms { get; set; }
        
        /// <summary>
        /// Kept out of JSON, so ToString omits it; equality and hashing ignore it as well.
        /// </summary>
        [JsonIgnore]
        public List<BrowserProfileBlockName> Emulations { get; set; }
        
        /// <summary>
        /// Text of BrowsersVersions before the last FixVersions, or null when there is nothing to
        /// restore. Clone does not copy it.
        /// </summary>
        [JsonIgnore]
        private string _browsersVersionsBackup { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Overwrites this instance from JSON and returns it for chaining. The JSON text null
        /// yields no parsed object, so the first copy throws.
        /// </summary>
        public BrowserProfileFilter FromString(string str)
        {
            var parsed = JsonConvert.DeserializeObject<BrowserProfileFilter>(str);
            Browsers = parsed.Browsers;
            BrowsersVersions = parsed.BrowsersVersions;
            OperationSystems = parsed.OperationSystems;
            Platforms = parsed.Platforms;
            Emulations = parsed.Emulations;
            return this;
        }

        /// <summary>
        /// Example: Browsers {"Chrome":{},"Firefox":{}} with versions {"Chrome":{...}} gains
        /// "Firefox":{"min":"","max":"","isActual":true}.
        /// </summary>
        public void FixVersions()
        {
            var browsers = JsonConvert.DeserializeObject<JObject>(Browsers);
            var versions = JsonConvert.DeserializeObject<JObject>(BrowsersVersions);
            var versionsChildren = versions.Children().Select(x => x as JProperty).Where(x => x != null);
            // ToList fixes the list of missing names before versions is modified below, because
            // enumerating lazily while adding would fail.
            var missedBrowsers = browsers.Children().Select(x => x as JProperty).Where(x => x != null && versionsChildren.All(ver => ver.Name != x.Name)).ToList();
            foreach (var missedBrowser in missedBrowsers)
            {
                var properties = new JObject();
                properties.Add("min", "");
                properties.Add("max", "");
                properties.Add("isActual", true);
                versions.Add(missedBrowser.Name, properties);
            }
            // The save and the compact rewrite happen even when nothing was added. A second call
            // overwrites the saved text with already-fixed text.
            _browsersVersionsBackup = BrowsersVersions;
            BrowsersVersions = JsonConvert.SerializeObject(versions, Formatting.None);
        }

        /// <summary>
        /// Only entries whose value is an object with isEngine true change. A non-empty version
        /// pins min and max to it and clears isActual; otherwise the range is emptied and isActual
        /// is set. For example, "110" turns {"isEngine":true} into min "110", max "110", isActual
        /// false.
        /// </summary>
        public void ResolveEngineVersions(string engineMajorVersion)
        {
            var versions = JsonConvert.DeserializeObject<JObject>(BrowsersVersions);
            var changed = false;
            foreach (var version in versions.Properties())
            {
                if (!(version.Value is JObject obj) || obj["isEngine"]?.Value<bool>() != true)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(engineMajorVersion))
                {
                    obj["isActual"] = false;
                    obj["min"] = engineMajorVersion;
                    obj["max"] = engineMajorVersion;
                }
                else
                {
                    obj["isActual"] = true;
                    obj["min"] = "";
                    obj["max"] = "";
                }
                // Dropping the flag means a later call leaves this entry as it is.
                obj.Remove("isEngine");
                changed = true;
            }

            // The text is rewritten only on change, so a map with no flagged entries keeps its
            // exact formatting. The saved text is untouched, so RestoreVersions also discards
            // these edits.
            if (changed)
            {
                BrowsersVersions = JsonConvert.SerializeObject(versions, Formatting.None);
            }
        }

        public void RestoreVersions()
        {
            if (_browsersVersionsBackup != null)
            {
                BrowsersVersions = _browsersVersionsBackup;
                _browsersVersionsBackup = null;
            }
        }

        /// <summary>
        /// Unchecked so that multiplication wraps on overflow; null fields hash like empty strings.
        /// Emulations is left out to match Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Browsers ?? "").GetHashCode();
                hashCode = (hashCode * 397) ^ (BrowsersVersions ?? "").GetHashCode();
                hashCode = (hashCode * 397) ^ (OperationSystems ?? "").GetHashCode();
                hashCode = (hashCode * 397) ^ (Platforms ?? "").GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Requires the exact same runtime type, so a derived instance never equals a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BrowserProfileFilter)obj);
        }

        /// <summary>
        /// Ordinal comparison of the four text fields; null and empty differ here even though they
        /// hash the same.
        /// </summary>
        public bool Equals(BrowserProfileFilter other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Browsers == other.Browsers
                && BrowsersVersions == other.BrowsersVersions
                && OperationSystems == other.OperationSystems
                && Platforms == other.Platforms;
        }

        /// <summary>
        /// Strings are immutable and so are shared; Emulations gets a new list, so edits to either
        /// list stay separate.
        /// </summary>
        public object Clone()
        {
            return new BrowserProfileFilter
            {
                Browsers = Browsers,
                BrowsersVersions = BrowsersVersions,
                OperationSystems = OperationSystems,
                Platforms = Platforms,
                Emulations = Emulations?.ToList()
            };
        }
    }
}

namespace CyneRex.ProfileHelpers.Browser.Enums
{
    /// <summary>
    /// Names of profile blocks, as held in Emulations.
    /// </summary>
    public enum BrowserProfileBlockName
    {
        Headers,
        Navigator,
        Screen,
        Plugins,
        Audio,
        WebGL,
        WebRTC,
        ClientRect,
        JsFeatures,
        ScreenMaximize,
        SpeechVoice,
        Fonts,
        Geoposition,
        Timezone,
        ClientHintsHeaders,
        AudioNoise
    }
}

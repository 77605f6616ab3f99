/*
 * Describes a profile-generation filter made of ages, a male probability and text criteria,
 * serialisable as XML attributes or as JSON. The nested BrowserProfileFilter is skipped by XML but
 * written by ToJson and read by FromJson. Clone deep-copies it through its own Clone. ToString,
 * hashing and equality cover only the eight flat fields, so two filters that differ only in the
 * nested filter compare equal.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace CyneRex.ProfileHelpers
{
    [Serializable]
    public class ProfileFilter : ICloneable, IEquatable<ProfileFilter>
    {

        [XmlAttribute]
        public int MaleProbability { get; set; }

        [XmlAttribute]
        public int MinAge { get; set; }

        [XmlAttribute]
        public int MaxAge { get; set; }

        [XmlAttribute]
        public string Nationality { get; set; }

        [XmlAttribute]
        public string Regions { get; set; }

        [XmlAttribute]
        public string Browsers { get; set; }

        [XmlAttribute]
        public string OperationSystems { get; set; }

        [XmlAttribute]
        public string Resolutions { get; set; }

        /// <summary>
        /// Not written as an XML attribute, but JSON still carries it as a nested object.
        /// </summary>
        [XmlIgnore]
        public Browser.BrowserProfileFilter BrowserProfileFilter { get; set; }

        /// <summary>
        /// Emits "Key:value;" pairs in a fixed order with no trailing separator; null strings print
        /// as empty.
        /// </summary>
        public override string ToString()
        {
            return $"MaleProbability:{MaleProbability};" +
                $"MinAge:{MinAge};" +
                $"MaxAge:{MaxAge};" +
                $"Nationality:{Nationality};" +
                $"Regions:{Regions};" +
                $"Browsers:{Browsers};" +
                $"OperationSystems:{OperationSystems};" +
                $"Resolutions:{Resolutions}";
        }

        /// <summary>
        /// Int hashes are the values themselves, so MaleProbability 1 and MinAge 2 give 1*397 ^ 2 =
        /// 399 before the next step. Unchecked lets the products wrap.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = MaleProbability.GetHashCode();
                hashCode = (hashCode * 397) ^ MinAge.GetHashCode();
                hashCode = (hashCode * 397) ^ MaxAge.GetHashCode();
                hashCode = (hashCode * 397) ^ (Nationality ?? String.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (Regions ?? String.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (Browsers ?? String.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (OperationSystems ?? String.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (Resolutions ?? String.Empty).GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The cast is needed because BrowserProfileFilter.Clone returns object; a null nested
        /// filter stays null.
        /// </summary>
        public object Clone()
        {
            return new ProfileFilter
            {
                MaleProbability = MaleProbability,
                MinAge = MinAge,
                MaxAge = MaxAge,
                Nationality = Nationality,
                Regions = Regions,
                Browsers = Browsers,
                OperationSystems = OperationSystems,
                Resolutions = Resolutions,
                BrowserProfileFilter = (Browser.BrowserProfileFilter)BrowserProfileFilter?.Clone()
            };
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so subclasses never compare equal to this class.
            if (obj.GetType() != GetType()) return false;
            return Equals((ProfileFilter)obj);
        }

        public bool Equals(ProfileFilter other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return MaleProbability == other.MaleProbability
                && MinAge == other.MinAge
                && MaxAge == other.MaxAge
                && Nationality == other.Nationality
                && Regions == other.Regions
                && Browsers == other.Browsers
                && OperationSystems == other.OperationSystems
                && Resolutions == other.Resolutions;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Returns a new instance, or null when the text is the JSON literal null.
        /// </summary>
        public static ProfileFilter FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ProfileFilter>(json);
        }
    }
}

/*
 * Holds a user-settings profile filter with ages, male probability, nationality, regions and
 * LoginGenerationRule, and gives it value equality and copying. The hash comes from ToString, so
 * every field printed there also enters the hash.
 */
using System;
using System.Xml.Serialization;
using CyneRex.ProfileHelpers.Browser;

namespace CyneRex.ProfileHelpers
{
    [Serializable]
    public class UserSettingsProfileFilter : ICloneable, IEquatable<UserSettingsProfileFilter>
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
        public string LoginGenerationRule { get; set; }

        public override string ToString()
        {
            return $"MaleProbability:{MaleProbability};" +
                $"MinAge:{MinAge};" +
                $"MaxAge:{MaxAge};" +
                $"Nationality:{Nationality};" +
                $"Regions:{Regions};" +
                $"LoginGenerationRule:{LoginGenerationRule}";
        }

        /// <summary>
        /// This stays consistent with Equals, since equal fields give equal text. Null and empty
        /// strings print alike and so share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Uses as, so a derived instance with equal fields can compare equal, and any other type
        /// yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as UserSettingsProfileFilter);
        }

        /// <summary>
        /// All fields are ints or immutable strings, so this copy shares nothing mutable with the
        /// source.
        /// </summary>
        public object Clone()
        {
            return new UserSettingsProfileFilter
            {
                MaleProbability = MaleProbability,
                MinAge = MinAge,
                MaxAge = MaxAge,
                Nationality = Nationality,
                Regions = Regions,
                LoginGenerationRule = LoginGenerationRule
            };
        }

        public bool Equals(UserSettingsProfileFilter other)
        {
            if (ReferenceEquals(null, other)) return false;
            return MaleProbability == other.MaleProbability
                && MinAge == other.MinAge
                && MaxAge == other.MaxAge
                && Nationality == other.Nationality
                && Regions == other.Regions
                && LoginGenerationRule == other.LoginGenerationRule;
        }
    }
}

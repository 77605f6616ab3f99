/*
 * Represents one node of an element hierarchy and reads its attributes lazily from a single raw
 * property string. The first accessor that needs an attribute calls ParseProperties. That call
 * splits rawProperties into propertyList and a name-keyed dictionary, which the typed getters then
 * read, falling back to defaults. X and Y are resolved recursively: each adds the parent's
 * position and subtracts the parent's scroll offset when the parent's fullName marks it as a
 * scroll container. Equality, hashing, ToString and Name all derive from fullName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Android.Sdk.Hierarchy
{
    internal partial class ElementHierarchy : Element
    {
        /// <summary>
        /// Fills the type-name tables before any instance can call IsBig or IsScrollContainer, both
        /// of which enumerate them with Any.
        /// </summary>
        static ElementHierarchy()
        {
            bigTypes = new string[] { GetString(1087384), GetString(1087402) };
            scrollContainerTypes = new string[] { GetString(1087458) };
        }

        /// <summary>
        /// Every property name and every value compared against in this class is fetched through
        /// this lookup by numeric id.
        /// </summary>
        private static string GetString(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }

        /// <summary>
        /// Returns defaultValue when the key is absent, the entry is null or the text does not
        /// parse as an int. The dictionary is only filled by ParseProperties, so callers parse
        /// first.
        /// </summary>
        private int GetIntProperty(string name, int defaultValue)
        {
            if (!properties.ContainsKey(name))
            {
                return defaultValue;
            }
            Property property = properties[name];
            if (property == null)
            {
                return defaultValue;
            }
            int value;
            if (!int.TryParse(property.Value, out value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Same fallback rules as GetIntProperty, using bool.TryParse, so only text that
        /// bool.TryParse accepts yields a value.
        /// </summary>
        private bool GetBoolProperty(string name, bool defaultValue)
        {
            if (!properties.ContainsKey(name))
            {
                return defaultValue;
            }
            Property property = properties[name];
            if (property == null)
            {
                return defaultValue;
            }
            bool value;
            if (!bool.TryParse(property.Value, out value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Unlike the int and bool readers, this returns the stored text as is, with no conversion.
        /// </summary>
        private string GetStringProperty(string name, string defaultValue)
        {
            if (!properties.ContainsKey(name))
            {
                return defaultValue;
            }
            return properties[name].Value;
        }

        /// <summary>
        /// Reads length-prefixed entries of the form name=length,value. The length tells how many
        /// characters of value follow the comma, so values may themselves contain '=' or ','. For
        /// example, "a:b=3,xyz c=1,q" yields b="xyz", then skips one separator character, then
        /// yields c="q". The loop stops once position reaches 15, the string length.
        /// </summary>
        private void ParseProperties()
        {
            if (propertiesParsed)
            {
                return;
            }
            int position = 0;
            while (true)
            {
                // If no '=' lies at or after position, IndexOf returns -1, which is below
                // position, so a FormatException carrying the whole raw text is thrown.
                int equalsIndex = rawProperties.IndexOf('=', position);
                if (equalsIndex < position)
                {
                    throw new FormatException(rawProperties);
                }
                Property property = new Property();
                property.Name = rawProperties.Substring(position, equalsIndex - position);
                // Any prefix up to the first ':' is dropped, so "a:b" is stored under "b".
                int colonIndex = property.Name.IndexOf(':');
                if (colonIndex != -1)
                {
                    property.Name = property.Name.Substring(colonIndex + 1);
                }
                int commaIndex = rawProperties.IndexOf(',', equalsIndex + 1);
                int length;
                // If the length text fails to parse, length stays 0 and the value is empty.
                int.TryParse(rawProperties.Substring(equalsIndex + 1, commaIndex - equalsIndex - 1), out length);
                position = commaIndex + 1 + length;
                property.Value = rawProperties.Substring(commaIndex + 1, length);
                // propertyList keeps every entry, including duplicates. The dictionary keeps only
                // the first entry for each name.
                propertyList.Add(property);
                if (!properties.ContainsKey(property.Name))
                {
                    properties.Add(property.Name, property);
                }
                if (position >= rawProperties.Length)
                {
                    break;
                }
                // Skips the one separator character between one value's end and the next name.
                position++;
            }
            propertiesParsed = true;
        }

        private bool IsScrollContainer
        {
            // True when fullName contains any scroll-container type name followed by the lookup
            // suffix.
            get { return scrollContainerTypes.Any(IsScrollContainerType); }
        }

        /// <summary>
        /// ScrollX does not parse first. It is read on the parent just after Parent.X has been
        /// evaluated.
        /// </summary>
        private int ScrollX
        {
            get { return GetIntProperty(GetString(1086992), 0); }
        }

        private int ScrollY
        {
            get { return GetIntProperty(GetString(1087012), 0); }
        }

        private int Top
        {
            get
            {
                ParseProperties();
                return GetIntProperty(GetString(1087032), 0);
            }
        }

        private int Left
        {
            get
            {
                ParseProperties();
                return GetIntProperty(GetString(1087044), 0);
            }
        }

        public ElementHierarchy Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public List<ElementHierarchy> Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// Uses the same containment test against the static bigTypes table.
        /// </summary>
        public override bool IsBig
        {
            get { return bigTypes.Any(IsBigType); }
        }

        public override string Id
        {
            get
            {
                ParseProperties();
                // Null when the key is absent. When the id starts with the lookup prefix, the
                // first three characters are cut. One specific lookup value is reported as an
                // empty string.
                string id = GetStringProperty(GetString(1087058), null);
                if (id != null)
                {
                    if (id.StartsWith(GetString(1087068)))
                    {
                        id = id.Substring(3);
                    }
                    if (id.Equals(GetString(1087078)))
                    {
                        return string.Empty;
                    }
                }
                return id;
            }
        }

        public override string Name
        {
            get
            {
                ParseProperties();
                // fullName must contain '@'. Otherwise IndexOf gives -1 and Substring throws
                // ArgumentOutOfRangeException.
                int index = fullName.IndexOf('@');
                return fullName.Substring(0, index);
            }
        }

        public override string FullName
        {
            get { return fullName; }
        }

        /// <summary>
        /// Cached with -1 as the unset marker. Two direct properties are tried in turn, and then it
        /// is computed from Left plus an offset. Example: Left 10, offset 0, parent X 100 and
        /// parent ScrollX 30 with the parent a scroll container give 80. A result of exactly -1 is
        /// recomputed on every read.
        /// </summary>
        public override int X
        {
            get
            {
                if (x != -1)
                {
                    return x;
                }
                ParseProperties();
                x = GetIntProperty(GetString(1087092), -1);
                if (x != -1)
                {
                    return x;
                }
                x = GetIntProperty(GetString(275110), -1);
                if (x != -1)
                {
                    return x;
                }
                int offset = GetIntProperty(GetString(1087142), 0);
                x = Left + offset;
                if (Parent != null)
                {
                    // Recurses up the parent chain, so each ancestor's X is computed and cached
                    // along the way.
                    x += Parent.X;
                    if (Parent.IsScrollContainer)
                    {
                        x -= Parent.ScrollX;
                    }
                }
                return x;
            }
        }

        /// <summary>
        /// Mirrors X, using Top, the parent's Y and ScrollY, and it shares the same offset
        /// property.
        /// </summary>
        public override int Y
        {
            get
            {
                if (y != -1)
                {
                    return y;
                }
                ParseProperties();
                y = GetIntProperty(GetString(1087162), -1);
                if (y != -1)
                {
                    return y;
                }
                y = GetIntProperty(GetString(275132), -1);
                if (y != -1)
                {
                    return y;
                }
                int offset = GetIntProperty(GetString(1087142), 0);
                y = Top + offset;
                if (Parent != null)
                {
                    y += Parent.Y;
                    if (Parent.IsScrollContainer)
                    {
                        y -= Parent.ScrollY;
                    }
                }
                return y;
            }
        }

        public override int Width
        {
            get
            {
                ParseProperties();
                // Uses the first size property when present, then the second, then 0.
                int width = GetIntProperty(GetString(1087212), -1);
                if (width != -1)
                {
                    return width;
                }
                return GetIntProperty(GetString(200164), 0);
            }
        }

        public override int Height
        {
            get
            {
                ParseProperties();
                int height = GetIntProperty(GetString(1087236), -1);
                if (height != -1)
                {
                    return height;
                }
                return GetIntProperty(GetString(200178), 0);
            }
        }

        public override string Text
        {
            get
            {
                ParseProperties();
                return GetStringProperty(GetString(198132), null);
            }
        }

        public override bool Visible
        {
            get
            {
                ParseProperties();
                // The second visibility key is consulted only when the first is absent or empty.
                // The result is a case-insensitive match against one lookup value.
                string visibility = GetStringProperty(GetString(1087262), "");
                if (visibility == "")
                {
                    visibility = GetStringProperty(GetString(1087296), "");
                }
                return visibility.Equals(GetString(1087320), StringComparison.OrdinalIgnoreCase);
            }
        }

        public override string ContentDescription
        {
            get
            {
                ParseProperties();
                return GetStringProperty(GetString(1087338), string.Empty);
            }
        }

        /// <summary>
        /// Three attribute names, matched case-insensitively, are routed to Id, Name and Text. Any
        /// other name is looked up raw and returns an empty string when missing. One lookup value
        /// is also normalised to an empty string.
        /// </summary>
        public override string GetProperty(string attrName)
        {
            if (attrName.Equals(GetString(273220), StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }
            if (attrName.Equals(GetString(273228), StringComparison.OrdinalIgnoreCase))
            {
                return Name;
            }
            if (attrName.Equals(GetString(291658), StringComparison.OrdinalIgnoreCase))
            {
                return Text;
            }
            ParseProperties();
            string value = GetStringProperty(attrName, string.Empty);
            if (value.Equals(GetString(407112)))
            {
                value = string.Empty;
            }
            return value;
        }

        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            ParseProperties();
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, Property> item in properties)
            {
                // With withoutMain set, the text, id and both visibility keys are skipped. These
                // are the same keys read by Text, Id and Visible. The list is built from the
                // dictionary, so a duplicated name appears once.
                if (!withoutMain || (!item.Value.Name.Equals(GetString(198132)) && !item.Value.Name.Equals(GetString(1087058)) && !item.Value.Name.Equals(GetString(1087262)) && !item.Value.Name.Equals(GetString(1087296))))
                {
                    list.Add(item.Value.Name);
                }
            }
            return list;
        }

        /// <summary>
        /// Converts absolute coordinates into this element's local space. For example, (150, 200)
        /// on an element at (100, 120) gives (50, 80).
        /// </summary>
        public override Point ResolveCoordinates(int x, int y)
        {
            return new Point(x - X, y - Y);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Exact runtime type must match, so a subclass instance never equals a base instance
            // even with the same fullName.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            ElementHierarchy elementHierarchy = (ElementHierarchy)obj;
            // Covers both fullNames being null as well as reference-equal strings.
            if (fullName == elementHierarchy.fullName)
            {
                return true;
            }
            if (fullName == null)
            {
                return false;
            }
            return fullName.Equals(elementHierarchy.fullName);
        }

        public static bool operator ==(ElementHierarchy a, ElementHierarchy b)
        {
            // The casts to object force reference comparison, so this operator does not call
            // itself.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return a.Equals((object)b);
        }

        public static bool operator !=(ElementHierarchy a, ElementHierarchy b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return fullName;
        }

        /// <summary>
        /// The result is cached, with -1 as the unset marker. This assumes fullName, which
        /// alone decides Equals, does not change once the hash has been taken.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == -1)
            {
                hashCode = 5;
                // For example, a fullName hash of h gives 335 + h. If that sum is exactly -1, the
                // marker stays set and the hash is recomputed on each call.
                hashCode = 67 * hashCode + ((fullName != null) ? fullName.GetHashCode() : 0);
            }
            return hashCode;
        }

        /// <summary>
        /// The lookup suffix appended to the type name keeps a shorter type name from matching as a
        /// prefix of a longer one.
        /// </summary>
        private bool IsScrollContainerType(string typeName)
        {
            return fullName.Contains(typeName + GetString(440544));
        }

        private bool IsBigType(string typeName)
        {
            return fullName.Contains(typeName + GetString(440544));
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Android.Sdk.Hierarchy
{
    internal partial class ElementHierarchy : Element
    {
        #region Fields

        private static readonly string[] bigMarkers =
        {
            btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081430),
            btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081448)
        };

        private static readonly string[] staticChildMarkers =
        {
            btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081504)
        };

        private ElementHierarchy parent;
        private List<ElementHierarchy> children;
        private bool parsed;
        private int cachedX = -1;
        private int cachedY = -1;
        private int hashCode = -1;

        #endregion

        #region Private Methods

        private int GetInt32(string name, int defaultValue)
        {
            Property n;
            int value;
            // A missing, null or non-numeric entry yields the default, so callers pass -1 when
            // they need to tell "absent" apart from a real 0.
            return propertyLookup.ContainsKey(name) && (n = propertyLookup[name]) != null && int.TryParse(n.Value, out value) ? value : defaultValue;
        }

        private bool GetBool(string name, bool defaultValue)
        {
            Property n;
            bool value;
            return propertyLookup.ContainsKey(name) && (n = propertyLookup[name]) != null && bool.TryParse(n.Value, out value) ? value : defaultValue;
        }

        private string GetString(string name, string defaultValue)
        {
            // Unlike the numeric helpers, a present entry with a null value would be dereferenced
            // here rather than falling back to the default.
            return !propertyLookup.ContainsKey(name) ? defaultValue : propertyLookup[name].Value;
        }

        private void ParseProperties()
        {
            // Parsing runs once; every accessor that reads the lookup calls this first, so the
            // order of property reads does not matter.
            if (parsed)
                return;
            int startIndex = 0;
            while (true)
            {
                // Each entry is "name=length,value": the length field says how many characters of
                // value follow the comma, so values may themselves contain commas or equals signs.
                int equalsIndex = node.IndexOf('=', startIndex);
                // IndexOf returns -1 when no '=' remains, so any text after the last entry that
                // lacks one is rejected with the whole input as the message.
                if (equalsIndex < startIndex)
                    throw new System.FormatException(node);
                Property property = new Property();
                property.Name = node.Substring(startIndex, equalsIndex - startIndex);
                // Only the part after the first colon is kept as the name, so names that differ
                // only before the colon collide in the lookup.
                int colonIndex = property.Name.IndexOf(':');
                if (colonIndex != -1)
                    property.Name = property.Name.Substring(colonIndex + 1);
                int commaIndex = node.IndexOf(',', equalsIndex + 1);
                int length;
                // A length that fails to parse leaves length at 0, producing an empty value and
                // resuming right after the comma.
                int.TryParse(node.Substring(equalsIndex + 1, commaIndex - equalsIndex - 1), out length);
                startIndex = commaIndex + 1 + length;
                property.Value = node.Substring(commaIndex + 1, length);
                propertySequence.Add(property);
                // Every entry goes into the ordered list, but the lookup keeps only the first
                // entry for a repeated name; later duplicates never win a lookup.
                if (!propertyLookup.ContainsKey(property.Name))
                    propertyLookup.Add(property.Name, property);
                if (startIndex >= node.Length)
                    break;
                // Skips the single separator character that follows each value.
                ++startIndex;
            }
            parsed = true;
        }

        private bool HasStaticChild => ((IEnumerable<string>) staticChildMarkers).Any(marker => FullNameContains(marker));

        private int OffsetLeft => GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081038), 0);

        private int OffsetTop => GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081058), 0);

        private bool FullNameContains(string marker)
        {
            return fullName.Contains(marker + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(444344));
        }

        #endregion

        #region Public Properties

        private int Top
        {
            get
            {
                ParseProperties();
                return GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081078), 0);
            }
        }

        private int Left
        {
            get
            {
                ParseProperties();
                return GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081090), 0);
            }
        }

        public ElementHierarchy Parent
        {
            get => parent;
            set => parent = value;
        }

        public List<ElementHierarchy> Children
        {
            get => children;
            set => children = value;
        }

        public override bool IsBig => ((IEnumerable<string>) bigMarkers).Any(marker => FullNameContains(marker));

        #endregion

        #region Public Override Properties

        public override string Id
        {
            get
            {
                ParseProperties();
                string str = GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081104), null);
                // Strips a three-character prefix from the raw id before the empty-id check below.
                if (str != null && str.StartsWith(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081114)))
                    str = str.Substring(3);
                return str != null && str.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081124)) ? string.Empty : str;
            }
        }

        public override string Name
        {
            get
            {
                ParseProperties();
                // Assumes the full name contains '@'; without one IndexOf returns -1 and Substring
                // throws.
                int length = fullName.IndexOf('@');
                return fullName.Substring(0, length);
            }
        }

        public override string FullName => fullName;

        public override int X
        {
            get
            {
                // -1 doubles as "not computed yet", so an element whose resolved X is really -1 is
                // recomputed on every call.
                if (cachedX != -1)
                    return cachedX;
                ParseProperties();
                // An absolute coordinate, when present, is returned as is, with no parent or
                // scroll adjustment.
                cachedX = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081138), -1);
                if (cachedX != -1)
                    return cachedX;
                cachedX = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272874), -1);
                if (cachedX != -1)
                    return cachedX;
                // Otherwise the position is relative: own left plus the shared offset entry, plus
                // the parent's resolved X. For example left 10, offset 0, parent X 100 gives 110.
                cachedX = Left + GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081188), 0);
                if (Parent != null)
                {
                    cachedX += Parent.X;
                    // A parent carrying a static-child marker is treated as scrolled, so its
                    // horizontal offset is subtracted to keep children where they appear on
                    // screen.
                    if (Parent.HasStaticChild)
                        cachedX -= Parent.OffsetLeft;
                }
                return cachedX;
            }
        }

        public override int Y
        {
            get
            {
                if (cachedY != -1)
                    return cachedY;
                ParseProperties();
                cachedY = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081208), -1);
                if (cachedY != -1)
                    return cachedY;
                cachedY = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272896), -1);
                if (cachedY != -1)
                    return cachedY;
                // Mirrors X, and uses the same offset entry that X adds.
                cachedY = Top + GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081188), 0);
                if (Parent != null)
                {
                    cachedY += Parent.Y;
                    if (Parent.HasStaticChild)
                        cachedY -= Parent.OffsetTop;
                }
                return cachedY;
            }
        }

        public override int Width
        {
            get
            {
                ParseProperties();
                // Falls back to a second size entry when the first is absent, then to 0.
                int width = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081258), -1);
                return width == -1 ? GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(205894), 0) : width;
            }
        }

        public override int Height
        {
            get
            {
                ParseProperties();
                int height = GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081282), -1);
                return height == -1 ? GetInt32(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(205908), 0) : height;
            }
        }

        public override string Text
        {
            get
            {
                ParseProperties();
                return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(203636), null);
            }
        }

        public override bool Visible
        {
            get
            {
                ParseProperties();
                string str = GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081308), string.Empty);
                // The second visibility entry is consulted only when the first is missing or
                // empty; anything but the expected value counts as hidden.
                if (str == string.Empty)
                    str = GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081342), string.Empty);
                return str.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081366), System.StringComparison.OrdinalIgnoreCase);
            }
        }

        public override string ContentDescription
        {
            get
            {
                ParseProperties();
                return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081384), string.Empty);
            }
        }

        public override string Hint => string.Empty;

        #endregion

        #region Public Override Methods

        public override string GetProperty(string attrName)
        {
            // Id, name and text go through their computed getters, not the raw entries, so prefix
            // stripping and name slicing apply here too.
            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(270984), System.StringComparison.OrdinalIgnoreCase))
                return Id;
            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(270992), System.StringComparison.OrdinalIgnoreCase))
                return Name;
            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(291356), System.StringComparison.OrdinalIgnoreCase))
                return Text;
            ParseProperties();
            string attrValue = GetString(attrName, string.Empty);
            if (attrValue.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(410654)))
                attrValue = string.Empty;
            return attrValue;
        }

        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            ParseProperties();
            List<string> stringList = new List<string>();
            foreach (KeyValuePair<string, Property> keyValuePair in propertyLookup)
            {
                // With withoutMain set, the text, id and both visibility entries are omitted,
                // since they are exposed as dedicated properties.
                if (!withoutMain || !keyValuePair.Value.Name.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(203636)) && !keyValuePair.Value.Name.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081104)) && !keyValuePair.Value.Name.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081308)) && !keyValuePair.Value.Name.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1081342)))
                    stringList.Add(keyValuePair.Value.Name);
            }
            return stringList;
        }

        /// <summary>
        /// Converts screen coordinates into coordinates relative to this element's resolved
        /// position.
        /// </summary>
        public override Point ResolveCoordinates(int x, int y) => new Point(x - X, y - Y);

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            ElementHierarchy elementHierarchy = (ElementHierarchy) obj;
            // Equality uses only the full name, and so does the hash.
            if (fullName == elementHierarchy.fullName)
                return true;
            return fullName != null && fullName.Equals(elementHierarchy.fullName);
        }

        public static bool operator ==(ElementHierarchy a, ElementHierarchy b)
        {
            if ((object) a == (object) b)
                return true;
            return (object) a != null && (object) b != null ? a.Equals((object) b) : false;
        }

        public static bool operator !=(ElementHierarchy a, ElementHierarchy b) => !(a == b);

        public override string ToString() => fullName;

        public override int GetHashCode()
        {
            // -1 is the "not computed" marker; a computed hash that happens to be -1 is simply
            // recomputed on every call.
            if (hashCode == -1)
            {
                hashCode = 5;
                hashCode = 67 * hashCode + (fullName != null ? fullName.GetHashCode() : 0);
            }
            return hashCode;
        }

        #endregion
    }
}

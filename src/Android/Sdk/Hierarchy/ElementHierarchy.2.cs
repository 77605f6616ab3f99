using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Android.Sdk.Hierarchy {

    internal class ElementHierarchy : Element {

        #region Private fields
        private static readonly string[] BigClassNames;
        private static readonly string[] ScrollClassNames;

        private readonly Dictionary<string, Property> properties = new Dictionary<string, Property>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Property> propertyList = new List<Property>();
        private string rawData;
        private string fullName;
        private bool parsed;
        private int cachedX = -1;
        private int cachedY = -1;
        private int cachedHashCode = -1;
        #endregion

        #region Private methods
        private static string Str(int id) {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }

        /// <summary>
        /// A missing key or a value that is not a whole number both yield the default, so callers
        /// cannot tell them apart.
        /// </summary>
        private int GetInt(string key, int defaultValue) {
            if(!properties.ContainsKey(key)) {
                return defaultValue;
            }
            Property property = properties[key];
            if(property == null) {
                return defaultValue;
            }
            int value;
            if(!int.TryParse(property.Value, out value)) {
                return defaultValue;
            }
            return value;
        }

        private bool GetBool(string key, bool defaultValue) {
            if(!properties.ContainsKey(key)) {
                return defaultValue;
            }
            Property property = properties[key];
            if(property == null) {
                return defaultValue;
            }
            bool value;
            if(!bool.TryParse(property.Value, out value)) {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Unlike the numeric getters, a present key returns its value as is, with no null check on
        /// the stored property.
        /// </summary>
        private string GetString(string key, string defaultValue) {
            if(!properties.ContainsKey(key)) {
                return defaultValue;
            }
            return properties[key].Value;
        }

        /// <summary>
        /// Parses the packed attribute text once; later calls return at once because parsed is set
        /// only after a full pass.
        /// </summary>
        private void Parse() {
            if(parsed) {
                return;
            }
            int position = 0;
            bool finished;
            do {
                int equalsIndex = rawData.IndexOf('=', position);
                // IndexOf returns -1 when no '=' remains, which is below position, so a truncated
                // or malformed record throws instead of looping.
                if(equalsIndex < position) {
                    throw new FormatException(rawData);
                }
                Property property = new Property {
                    Name = rawData.Substring(position, equalsIndex - position)
                };
                // Only the part after the first colon is kept as the key, so a namespace-style
                // prefix is dropped before lookup.
                int colonIndex = property.Name.IndexOf(':');
                if(colonIndex != -1) {
                    property.Name = property.Name.Substring(colonIndex + 1);
                }
                int commaIndex = rawData.IndexOf(',', equalsIndex + 1);
                int length;
                int.TryParse(rawData.Substring(equalsIndex + 1, commaIndex - equalsIndex - 1), out length);
                // The next property starts right after the value: with "text=5,hello,id=..." the
                // value is the 5 characters "hello", so embedded commas in a value are safe; a
                // length that fails to parse stays 0 and yields an empty value.
                position = commaIndex + 1 + length;
                property.Value = rawData.Substring(commaIndex + 1, length);
                propertyList.Add(property);
                // Duplicate names keep the first occurrence in the dictionary, while the ordered
                // list keeps every occurrence.
                if(!properties.ContainsKey(property.Name)) {
                    properties.Add(property.Name, property);
                }
                finished = position >= rawData.Length;
                // Skips the separator character that follows each value; the loop ends once
                // position reaches or passes the end of the data.
                if(!finished) {
                    position++;
                }
            } while(!finished);
            parsed = true;
        }

        private bool IsScrollView {
            get {
                return ScrollClassNames.Any(ContainsScrollClass);
            }
        }

        private int ScrollOffsetX {
            get {
                return GetInt(Str(1083558), 0);
            }
        }

        private int ScrollOffsetY {
            get {
                return GetInt(Str(1083578), 0);
            }
        }

        private bool ContainsScrollClass(string className) {
            return fullName.Contains(className + Str(448812));
        }

        private bool ContainsBigClass(string className) {
            return fullName.Contains(className + Str(448812));
        }
        #endregion

        #region ElementProperties
        private int Top {
            get {
                Parse();
                return GetInt(Str(1083598), 0);
            }
        }
        private int Left {
            get {
                Parse();
                return GetInt(Str(1083610), 0);
            }
        }
        public ElementHierarchy Parent { get; set; }
        public List<ElementHierarchy> Children { get; set; }
        public override bool IsBig => BigClassNames.Any(ContainsBigClass);
        public override string Id {
            get {
                Parse();
                string id = GetString(Str(1083624), null);
                // Only the first three characters are stripped when the prefix matches.
                if(id != null && id.StartsWith(Str(1083634))) {
                    id = id.Substring(3);
                }
                if(id != null && id.Equals(Str(1083644))) {
                    return string.Empty;
                }
                return id;
            }
        }
        public override string Name {
            get {
                Parse();
                // Assumes fullName contains '@'; without one IndexOf gives -1 and Substring
                // throws.
                int at = fullName.IndexOf('@');
                return fullName.Substring(0, at);
            }
        }
        public override string FullName => fullName;
        /// <summary>
        /// Tries two absolute keys first and falls back to the left edge plus an offset, relative
        /// to the parent; for Left 10, offset 0, parent X 100 and parent scroll offset 40, X is 70.
        /// </summary>
        public override int X {
            get {
                // -1 marks "not computed", so a real coordinate of -1 is recomputed on every call.
                if(cachedX != -1) {
                    return cachedX;
                }
                Parse();
                cachedX = GetInt(Str(1083658), -1);
                if(cachedX != -1) {
                    return cachedX;
                }
                cachedX = GetInt(Str(279098), -1);
                if(cachedX != -1) {
                    return cachedX;
                }
                int offset = GetInt(Str(1083708), 0);
                cachedX = Left + offset;
                if(Parent != null) {
                    // Recurses up the parent chain, so each ancestor's X is computed and cached
                    // along the way.
                    cachedX += Parent.X;
                    // A scrolling parent shifts its children by its scroll offset, which is
                    // subtracted to give the on-screen position.
                    if(Parent.IsScrollView) {
                        cachedX -= Parent.ScrollOffsetX;
                    }
                }
                return cachedX;
            }
        }
        /// <summary>
        /// Same rules as X, using the top edge and the vertical scroll offset.
        /// </summary>
        public override int Y {
            get {
                if(cachedY != -1) {
                    return cachedY;
                }
                Parse();
                cachedY = GetInt(Str(1083728), -1);
                if(cachedY != -1) {
                    return cachedY;
                }
                cachedY = GetInt(Str(279120), -1);
                if(cachedY != -1) {
                    return cachedY;
                }
                int offset = GetInt(Str(1083708), 0);
                cachedY = Top + offset;
                if(Parent != null) {
                    cachedY += Parent.Y;
                    if(Parent.IsScrollView) {
                        cachedY -= Parent.ScrollOffsetY;
                    }
                }
                return cachedY;
            }
        }
        public override int Width {
            get {
                Parse();
                // A value of -1 counts as absent, so the second key is consulted before falling
                // back to 0.
                int width = GetInt(Str(1083778), -1);
                if(width != -1) {
                    return width;
                }
                return GetInt(Str(204832), 0);
            }
        }
        public override int Height {
            get {
                Parse();
                int height = GetInt(Str(1083802), -1);
                if(height != -1) {
                    return height;
                }
                return GetInt(Str(204846), 0);
            }
        }
        public override string Text {
            get {
                Parse();
                return GetString(Str(202628), null);
            }
        }
        public override bool Visible {
            get {
                Parse();
                // The second visibility key is read only when the first is absent or empty.
                string text = GetString(Str(1083828), "");
                if(text == "") {
                    text = GetString(Str(1083862), "");
                }
                return text.Equals(Str(1083886), StringComparison.OrdinalIgnoreCase);
            }
        }
        public override string ContentDescription {
            get {
                Parse();
                return GetString(Str(1083904), string.Empty);
            }
        }
        public override string Hint => string.Empty;
        #endregion

        #region Public methods

        /// <summary>
        /// The three main names go through their properties so Id keeps its prefix handling; every
        /// other name is looked up directly and a missing one gives an empty string.
        /// </summary>
        public override string GetProperty(string attrName) {
            if(attrName.Equals(Str(277208), StringComparison.OrdinalIgnoreCase)) {
                return Id;
            }
            if(attrName.Equals(Str(277216), StringComparison.OrdinalIgnoreCase)) {
                return Name;
            }
            if(attrName.Equals(Str(296642), StringComparison.OrdinalIgnoreCase)) {
                return Text;
            }
            Parse();
            string text = GetString(attrName, string.Empty);
            if(text.Equals(Str(415176))) {
                return string.Empty;
            }
            return text;
        }
        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            Parse();
            List<string> list = new List<string>();
            foreach(KeyValuePair<string, Property> keyValuePair in properties)
            {
                // With withoutMain set, text, id and both visibility keys are left out; names come
                // from the dictionary, so duplicates appear once.
                if(!withoutMain || (!keyValuePair.Value.Name.Equals(Str(202628)) && !keyValuePair.Value.Name.Equals(Str(1083624)) && !keyValuePair.Value.Name.Equals(Str(1083828)) && !keyValuePair.Value.Name.Equals(Str(1083862)))) {
                    list.Add(keyValuePair.Value.Name);
                }
            }
            return list;
        }

        /// <summary>
        /// Converts a screen point into coordinates relative to this element's top-left corner.
        /// </summary>
        public override Point ResolveCoordinates(int x, int y) {
            return new Point(x - X, y - Y);
        }

        /// <summary>
        /// Equality uses fullName only, and so does the hash code.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj == null) {
                return false;
            }
            if(GetType() != obj.GetType()) {
                return false;
            }
            ElementHierarchy elementHierarchy = (ElementHierarchy)obj;
            if(fullName == elementHierarchy.fullName) {
                return true;
            }
            if(fullName == null) {
                return false;
            }
            return fullName.Equals(elementHierarchy.fullName);
        }

        public static bool operator ==(ElementHierarchy a, ElementHierarchy b) {
            if(ReferenceEquals(a, b)) {
                return true;
            }
            // Casts to object so the null checks do not recurse into this operator.
            if((object)a == null || (object)b == null) {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(ElementHierarchy a, ElementHierarchy b) {
            return !(a == b);
        }

        public override string ToString() {
            return fullName;
        }

        /// <summary>
        /// -1 marks "not computed"; a hash that happens to equal -1 is recomputed each time.
        /// </summary>
        public override int GetHashCode() {
            if(cachedHashCode != -1) {
                return cachedHashCode;
            }
            cachedHashCode = 5;
            // Standard multiply-and-add hash with seed 5 and factor 67, null fields contributing
            // 0.
            cachedHashCode = 67 * cachedHashCode + (fullName != null ? fullName.GetHashCode() : 0);
            return cachedHashCode;
        }
        #endregion

        static ElementHierarchy() {
            BigClassNames = new string[2]
            {
                Str(1083950),
                Str(1083968)
            };
            ScrollClassNames = new string[1]
            {
                Str(1084024)
            };
        }
    }
}

/*
 * Models one node of a UI Automator XML dump as an Element. FillAttributes parses the node's
 * bounds string into position, size and center, and reads class, index, text, content description,
 * hint and resource id. AddAttributes copies every XML attribute plus the derived size and center
 * into a case-insensitive map. The typed properties and GetProperty read these results. Equality
 * and hashing depend only on ElementId.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android.Sdk.Hierarchy
{
    internal class ElementUIAutomator : Element
    {
        /// <summary>
        /// Keys match case-insensitively, so GetProperty's fallback lookup finds "Bounds" as well
        /// as "bounds".
        /// </summary>
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private int _left;
        private int _top;
        private int _width;
        private int _height;
        private int _centerX;
        private int _centerY;
        private int _index;
        private string _name;
        private string _shortName;
        private string _text;
        private string _conteDesc;
        private string _hint;
        private string _resourceId;
        private string _id;
        private string _bounds;

        /// <summary>
        /// Reads the derived size and center fields, so it gives real values only after
        /// FillAttributes has parsed the bounds. Dictionary.Add throws if a key is already present,
        /// including an XML attribute named width, height, centerX or centerY.
        /// </summary>
        private void AddAttributes(XmlNode node)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                _attributes.Add(attr.Name, attr.Value);
            }
            _attributes.Add("width", _width.ToString());
            _attributes.Add("height", _height.ToString());
            _attributes.Add("centerX", _centerX.ToString());
            _attributes.Add("centerY", _centerY.ToString());
        }

        private void FillAttributes(XmlNode node)
        {
            _bounds = node.Attributes["bounds"]?.Value;
            if (_bounds != null)
            {
                // Example: "[10,20][110,60]" gives left 10, top 20, width 100, height 40, centerX
                // 60, centerY 40. If the match fails, all geometry stays 0.
                var bounds = Regex.Match(_bounds,
                    @"\[(?<left>[0-9]+),(?<top>[0-9]+)\]\[(?<right>[0-9]+),(?<bottom>[0-9]+)\]");
                if (bounds.Success)
                {
                    int.TryParse(bounds.Groups["left"].Value, out _left);
                    int.TryParse(bounds.Groups["top"].Value, out _top);
                    int.TryParse(bounds.Groups["right"].Value, out var right);
                    int.TryParse(bounds.Groups["bottom"].Value, out var bottom);
                    _width = right - _left;
                    _height = bottom - _top;
                    // Integer division rounds the half-size down, so a width of 5 puts the center
                    // 2 pixels right of the left edge.
                    _centerX = _left + _width / 2;
                    _centerY = _top + _height / 2;
                }
            }
            _name = node.Attributes["class"]?.Value;
            // A missing or non-numeric index leaves _index at 0.
            int.TryParse(node.Attributes["index"]?.Value, out _index);
            _text = node.Attributes["text"]?.Value.Trim();
            _conteDesc = node.Attributes["content-desc"]?.Value.Trim();
            _resourceId = node.Attributes["resource-id"]?.Value;
            if (Name != null)
                _shortName = Name.Split('.').LastOrDefault();
            _hint = node.Attributes["hint"]?.Value.Trim();
            // An _id that is already set is kept; without a resource-id, _id stays null.
            if (_id != null || _resourceId == null)
                return;
            var id = Regex.Match(_resourceId, @":id/(?<id>.+)$");
            // Example: "com.app:id/login" gives "login". A value without ":id/" is used whole,
            // trimmed.
            _id = id.Success ? id.Groups["id"].Value : _resourceId.Trim();
        }

        public override string FullName
        {
            get
            {
                var partresid = string.Empty;
                // Text wins over the content description, and that wins over the hint. Only the
                // text gets a "~" prefix; the other two are wrapped as "@...!".
                if (!string.IsNullOrEmpty(_text))
                    partresid = $"~{_text}";
                else if (!string.IsNullOrEmpty(_conteDesc))
                    partresid = $"@{_conteDesc}!";
                else if (!string.IsNullOrEmpty(_hint))
                    partresid = $"@{_hint}!";

                // Example: index 3, class android.widget.Button, text "OK" and bounds
                // "[10,20][110,60]" give "3/Button?~OK[10,20][110,60]#" followed by ElementId.
                return $"{_index}/{_shortName}?{partresid}{_bounds}#{ElementId}";
            }
        }

        public override string Id => _id;

        public override bool IsBig => true;

        public override int Height => _height;

        public override string Name => _name;

        public override string Text => _text;

        public override string ContentDescription => _conteDesc;

        public override string Hint => _hint;

        /// <summary>
        /// False when bounds were missing or did not parse, because the size then stays 0.
        /// </summary>
        public override bool Visible => Width > 0 && Height > 0;

        public override int Width => _width;

        public override int X => _left;

        public override int Y => _top;

        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            // With withoutMain set, the keys id, text, content-desc and hint are dropped. This
            // check is exact and case-sensitive, unlike the map's lookups. The result is sorted by
            // key.
            return _attributes.Select(c => c.Key).Where(c => !withoutMain || 
                                                             !c.Equals("id") 
                                                             && 
                                                             !c.Equals("text") 
                                                             && 
                                                             !c.Equals("content-desc")
                                                             && 
                                                             !c.Equals("hint"))
                                                             .OrderBy(c => c).ToList();
        }

        public override string GetProperty(string attrName)
        {
            switch (attrName.ToLowerInvariant())
            {
                case "id":
                // Returns the parsed short id, not the raw resource-id attribute.
                case "resourceid":
                    return Id;
                case "name":
                    return Name;
                case "text":
                    return Text;
                case "content-desc":
                    return ContentDescription;
                case "hint":
                    return Hint;
                case "visible":
                    bool visible = Visible;
                    return visible.ToString();
            }

            // Any other name falls back to the raw attribute map; an unknown name yields an empty
            // string rather than null.
            if (_attributes.TryGetValue(attrName, out string v))
            {
                return v;
            }
            else
            {
                return "";
            }
        }

        public override Point ResolveCoordinates(int x, int y)
        {
            // Converts screen coordinates to element-relative ones. For an element at (10,20), the
            // point (60,40) becomes (50,20).
            return new Point(x - X, y - Y);
        }

        #region HashCode & Equals

        public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is null || b is null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(ElementUIAutomator a, ElementUIAutomator b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return FullName;
        }

        public override bool Equals(object obj)
        {
            return obj is ElementUIAutomator other &&
                   ElementId == other.ElementId;
        }

        /// <summary>
        /// Uses only ElementId, matching Equals, so equal elements hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 1926010698 + ElementId.GetHashCode();
        }

        #endregion
    }
}

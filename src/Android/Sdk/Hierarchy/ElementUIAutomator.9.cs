using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android.Sdk.Hierarchy
{
    internal partial class ElementUIAutomator : Element
    {
        /// <summary>
        /// Call this after ParseNode. The cx, cy, centerX and centerY entries copy the fields that
        /// ParseNode fills.
        /// </summary>
        private void FillAdditionalProperties(XmlNode node)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                AdditionalProperties.Add(attribute.Name, attribute.Value);
            }

            AdditionalProperties.Add("cx", _width.ToString());

            AdditionalProperties.Add("cy", _height.ToString());

            AdditionalProperties.Add("centerX", _centerX.ToString());

            AdditionalProperties.Add("centerY", _centerY.ToString());
        }

        private void ParseNode(XmlNode node)
        {
            _bounds = node.Attributes["bounds"]?.Value;

            // If bounds is missing or doesn't match the pattern, position and size keep their
            // current values, which are 0 on a fresh object. In that case Visible is false.
            if (_bounds != null)
            {
                Match matchBounds = Regex.Match(_bounds, @"\[(?<x1>\d+),(?<y1>\d+)\]\[(?<x2>\d+),(?<y2>\d+)\]");

                if (matchBounds.Success)
                {
                    _x = int.TryParse(matchBounds.Groups["x1"].Value, out int left) ? left : 0;
                    _y = int.TryParse(matchBounds.Groups["y1"].Value, out int top) ? top : 0;

                    int x2 = int.TryParse(matchBounds.Groups["x2"].Value, out int right) ? right : 0;
                    int y2 = int.TryParse(matchBounds.Groups["y2"].Value, out int bottom) ? bottom : 0;

                    int x = X;
                    int y = Y;

                    _width = x2 - x;
                    _height = y2 - y;

                    // Integer division truncates the half. For bounds "[10,20][110,80]" this gives
                    // X=10, Y=20, width 100, height 60, and centre (60,50). A width of 101 also
                    // gives a centre of X+50.
                    _centerX = x + (_width / 2);
                    _centerY = y + (_height / 2);
                }
            }

            _index = int.TryParse(node.Attributes["index"]?.Value, out int index) ? index : 0;

            // Trim runs only when the attribute exists. A missing attribute leaves the value null,
            // not empty.
            _text = node.Attributes["text"]?.Value.Trim();
            _resourceId = node.Attributes["resource-id"]?.Value;

            // The id is only derived when none is set yet, so an existing value wins over
            // resource-id.
            if (_id == null && _resourceId != null)
            {
                Match match = Regex.Match(_resourceId, @"(\d+)$");

                if (match.Success)
                {
                    _id = match.Groups[1].Value;
                }
                else
                {
                    _id = _resourceId.Trim();
                }
            }

            _className = node.Attributes["class"]?.Value;

            if (_className != null)
            {
                // A class name with no dots is kept whole.
                _shortClassName = _className.Split('.').LastOrDefault();
            }

            _contentDescription = node.Attributes["content-desc"]?.Value.Trim();
        }

        public override string FullName
        {
            get
            {
                string text;

                if (string.IsNullOrEmpty(Text))
                {
                    if (!string.IsNullOrEmpty(ContentDescription))
                    {
                        text = $"CD={ContentDescription}";
                    }
                    else
                    {
                        text = null;
                    }
                }
                else
                {
                    text = $"\"{Text}\"";
                }

                return $"HintIndex={_index};Package={_shortClassName};Text={text};Class={_bounds};XPath={ElementId}";
            }
        }

        public override int Height => _height;

        public override string Id => _id;

        public override bool IsBig => true;

        public override string Name => _className;

        public override string Text => _text;

        public override string ContentDescription => _contentDescription;

        /// <summary>
        /// Visibility depends only on having a positive size.
        /// </summary>
        public override bool Visible => Width > 0 && Height > 0;

        public override int Width => _width;

        public override int X => _x;

        public override int Y => _y;

        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            // When withoutMain is set, resource-id, text and content-desc are dropped. The
            // computed size and centre keys remain, and the result is sorted.
            return (from c in AdditionalProperties.Select(c => c.Key)
                    .Where(c => !withoutMain || !string.Equals(c, "resource-id") && !string.Equals(c, "text") && !string.Equals(c, "content-desc"))
                    orderby c
                    select c).ToList();
        }
        /// <summary>
        /// Names are matched ignoring case. The main names are checked before the attribute table,
        /// so "resource-id" returns the derived Id rather than the raw attribute.
        /// </summary>
        public override string GetProperty(string attrName)
        {
            if (attrName.Equals("resource-id", StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }

            if (attrName.Equals("id", StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }

            if (attrName.Equals("class", StringComparison.OrdinalIgnoreCase))
            {
                return Name;
            }

            if (attrName.Equals("text", StringComparison.OrdinalIgnoreCase))
            {
                return Text;
            }

            if (attrName.Equals("content-desc", StringComparison.OrdinalIgnoreCase))
            {
                return ContentDescription;
            }

            if (attrName.Equals("visible", StringComparison.OrdinalIgnoreCase))
            {
                return Visible.ToString();
            }

            if (AdditionalProperties.TryGetValue(attrName, out string value))
            {
                return value;
            }

            // An unknown name yields an empty string, never null.
            return "";
        }

        /// <summary>
        /// This converts screen coordinates into element-local ones. With X=10 and Y=20, the point
        /// (15,30) becomes (5,10).
        /// </summary>
        public override Point ResolveCoordinates(int x, int y)
        {
            return new Point(x - X, y - Y);
        }

        public static bool operator==(ElementUIAutomator a, ElementUIAutomator b)
        {
            // The object casts compare references directly, so this operator is not called again
            // recursively.
            return (object)a != null ? a.Equals((object)b) : (object)b == null;
        }

        public static bool operator!=(ElementUIAutomator a, ElementUIAutomator b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return FullName;
        }

        public override bool Equals(object obj)
        {
            // Identity rests only on ElementId. Equal elements must give the same hash code, which
            // GetHashCode keeps by hashing the same field.
            return obj is ElementUIAutomator elementUIAutomator && ElementId == elementUIAutomator.ElementId;
        }

        public override int GetHashCode()
        {
            return 1926010698 + ElementId.GetHashCode();
        }
    }
}

/*
 * Represents one node of a UI Automator XML hierarchy dump as an Element. Init reads the node's
 * attributes: it parses the bounds string into position, size and centre, shortens the resource id
 * and class name, and trims the texts. GetProperties copies every raw attribute into a
 * case-insensitive dictionary and adds the computed size and centre values, so it must run after
 * Init. GetProperty answers the main attributes from fields and falls back to that dictionary. Two
 * elements are equal when their ElementId values match.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Xml;
using System.Linq;

namespace Android.Sdk.Hierarchy
{
    internal class ElementUIAutomator : Element
    {
        /// <summary>
        /// Keys ignore case, so Add throws on an attribute name that differs only by case or
        /// repeats a computed key such as "width".
        /// </summary>
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private int index;
        private string bounds;
        private string className;
        private string shortName;
        private string elementText;
        private string contentDescription;
        private string hint;
        private string id;
        private string resourceId;
        private int x;
        private int y;
        private int width;
        private int height;
        private int centerX;
        private int centerY;

        /// <summary>
        /// Calling this twice throws, because Dictionary.Add rejects existing keys.
        /// </summary>
        private void GetProperties(XmlNode node)
        {
            foreach (XmlAttribute attribute in node.Attributes)
                properties.Add(attribute.Name, attribute.Value);

            properties.Add("width", width.ToString());
            properties.Add("height", height.ToString());
            properties.Add("center-x", centerX.ToString());
            properties.Add("center-y", centerY.ToString());
        }

        private void Init(XmlNode node)
        {
            bounds = node.Attributes?["bounds"]?.Value;
            if (bounds != null)
            {
                // Example: "[10,20][110,60]" gives x=10, y=20, width=100, height=40, centerX=60,
                // centerY=40. An empty group fails TryParse and leaves 0.
                var match = Regex.Match(bounds, @"\[(\d*?),(\d*?)\]\[(\d*?),(\d*?)\]");
                if (match.Success)
                {
                    int.TryParse(match.Groups["1"].Value, out x);
                    int.TryParse(match.Groups["2"].Value, out y);
                    int.TryParse(match.Groups["3"].Value, out var endX);
                    int.TryParse(match.Groups["4"].Value, out var endY);
                    width = endX - x;
                    height = endY - y;
                    centerX = x + width / 2;
                    centerY = y + height / 2;
                }
            }

            int.TryParse(node.Attributes?["index"]?.Value, out index);
            elementText = node.Attributes?["text"]?.Value.Trim();
            resourceId = node.Attributes?["resource-id"]?.Value;

            // The id is set only while it is still null. "com.app:id/ok_btn" becomes "ok_btn", and
            // a value without ":id/" is kept whole after trimming.
            if (id == null && resourceId != null)
            {
                var match = Regex.Match(resourceId, @":id/(?<id>.+)$");
                if (match.Success)
                    id = match.Groups["id"].Value;
                else
                    id = resourceId.Trim();
            }

            // "android.widget.Button" gives the short name "Button".
            className = node.Attributes?["class"]?.Value;
            if (className != null)
                shortName = className.Split('.').LastOrDefault();

            contentDescription = node.Attributes?["content-desc"]?.Value?.Trim();
            hint = node.Attributes?["hint"]?.Value?.Trim();
        }

        public override string FullName
        {
            get
            {
                // Text comes first, then content description, then hint. Example: "[#0 Button:
                // 'OK' {[0,0][100,50]} #…]".
                string text;
                if (!string.IsNullOrEmpty(Text))
                    text = $"'{Text}'";
                else if (!string.IsNullOrEmpty(ContentDescription))
                    text = $"'{ContentDescription}'";
                else if (!string.IsNullOrEmpty(Hint))
                    text = $"'{Hint}'";
                else
                    text = "";
                return $"[#{index} {shortName}: {text} {{{bounds}}} #{ElementId}]";
            }
        }

        public override int Height => height;

        public override string Id => id;

        public override bool IsBig => true;

        public override string Name => className;

        public override string Text => elementText;

        public override string ContentDescription => contentDescription;

        public override string Hint => hint;

        /// <summary>
        /// An element without parsable bounds keeps a size of 0, so it counts as hidden.
        /// </summary>
        public override bool Visible => Width > 0 && this.Height > 0;

        public override int Width => width;

        public override int X => x;

        public override int Y => y;

        /// <summary>
        /// The exclusion test is case-sensitive, unlike the dictionary. Class and index are never
        /// excluded.
        /// </summary>
        public override List<string> GetAllPropertyName(bool withoutMain = false) =>
            properties.Select(c => c.Key)
                .Where(c => !withoutMain || !(c.Equals("resource-id") || c.Equals("text") || c.Equals("content-desc") || c.Equals("hint")))
                .OrderBy(c => c).ToList();

        /// <summary>
        /// A null name throws. Resource-id returns the shortened Id rather than the raw attribute.
        /// Unknown names return an empty string, not null.
        /// </summary>
        public override string GetProperty(string attrName)
        {
            if (attrName.Equals("class", StringComparison.OrdinalIgnoreCase))
                return Name;
            else if (attrName.Equals("text", StringComparison.OrdinalIgnoreCase))
                return Text;
            else if (attrName.Equals("resource-id", StringComparison.OrdinalIgnoreCase))
                return Id;
            else if (attrName.Equals("index", StringComparison.OrdinalIgnoreCase))
                return index.ToString();
            else if (attrName.Equals("content-desc", StringComparison.OrdinalIgnoreCase))
                return ContentDescription;
            else if (attrName.Equals("hint", StringComparison.OrdinalIgnoreCase))
                return Hint;
            else if (attrName.Equals("checkbox", StringComparison.OrdinalIgnoreCase))
            {
                // This returns "True" or "False" from the size check, whatever the node's own
                // checkbox state is.
                var result = Visible;
                return result.ToString();
            }
            else if (properties.TryGetValue(attrName, out string txt))
                return txt;
            else return "";
        }

        /// <summary>
        /// Converts screen coordinates into coordinates relative to the element. A point (150,80)
        /// on an element at (10,20) gives (140,60).
        /// </summary>
        public override Point ResolveCoordinates(int x, int y) => new Point(x - X, y - Y);
        /// <summary>
        /// Null operands are compared by reference first, so Equals is never called on null.
        /// </summary>
        public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b) =>
            ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Equals(b));
        public static bool operator !=(ElementUIAutomator a, ElementUIAutomator b) => !(a == b);

        public override string ToString() => this.FullName;
        public override bool Equals(object obj) => obj is ElementUIAutomator el && this.ElementId == el.ElementId;
        /// <summary>
        /// The hash uses only ElementId, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode() => 1926010698 + this.ElementId.GetHashCode();
    }
}

/*
 * Wraps a view node from an Android UI dump and answers layout and text queries from a flat
 * property string held in data. LoadProperties parses that string once into the properties
 * dictionary and propertyList, and every getter that reads properties calls it first. X and Y are
 * cached and, when no stored position exists, are built from local offsets plus the parent's
 * position, so they walk up the Parent chain. Equality, hashing and ToString all use fullName
 * only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Sdk.Interfaces;

namespace Android.Sdk.Hierarchy
{
    internal partial class ElementHierarchy : Element
    {
        private const string ContentOffsetXPropertyName = "<content-offset-x>";

        private const string ContentOffsetYPropertyName = "<content-offset-y>";

        private const string AlternativeXPropertyName = "<alternative-x>";

        private const string AlternativeYPropertyName = "<alternative-y>";

        private const string OffsetPropertyName = "<offset>";

        private const string EmptyValueMarker = "<empty-value>";

        public ElementHierarchy Parent
        {
            get { return this.parentElement; }
            set { this.parentElement = value; }
        }

        public List<ElementHierarchy> Children
        {
            get { return this.childElements; }
            set { this.childElements = value; }
        }

        public override bool IsBig
        {
            // True when fullName holds "text: " or "resource-id: " followed by a value. The parsed
            // properties are not read.
            get { return BigValuesPossible.Any(x => this.fullName.Contains(x + ": ")); }
        }

        public override string Id
        {
            get
            {
                this.LoadProperties();
                string id = this.TryGetProperty("resource-id", null);

                // A value such as "id/title" becomes "title". A bare "id" becomes an empty string.
                // A missing property stays null.
                if (id?.StartsWith("id/") ?? false)
                {
                    id = id.Substring(3);
                }

                return id == "id" ? string.Empty : id;
            }
        }

        public override string Name
        {
            get
            {
                this.LoadProperties();
                int atIndex = this.fullName.IndexOf('@');
                return this.fullName.Substring(0, atIndex);
            }
        }

        public override string FullName
        {
            get { return this.fullName; }
        }

        public override int X
        {
            get
            {
                // A cached value of -1 means not yet computed, so a position that really works out
                // to -1 is computed again on every read.
                if (this.x != -1)
                {
                    return this.x;
                }

                this.LoadProperties();
                // A stored mLeft, or the alternative x after it, is returned as it is, without any
                // parent adjustment.
                this.x = this.TryGetProperty("mLeft", -1);

                if (this.x == -1)
                {
                    this.x = this.TryGetProperty(AlternativeXPropertyName, -1);
                }

                if (this.x == -1)
                {
                    // Example: left=10 and offset=5 inside a parent at X=100 whose full name
                    // carries the content-offset marker with content-offset-x=20 gives
                    // 10+5+100-20=95. This reads Parent.X, which recurses up the tree.
                    int l = this.TryGetProperty(OffsetPropertyName, 0);
                    this.x = this.Left + l;

                    if (this.Parent != null)
                    {
                        this.x += this.Parent.X;

                        if (this.Parent.HasContentOffset)
                        {
                            this.x -= this.Parent.ContentOffsetX;
                        }
                    }
                }

                return this.x;
            }
        }

        public override int Y
        {
            get
            {
                if (this.y != -1)
                {
                    return this.y;
                }

                this.LoadProperties();
                // Works like X: mTop, then the alternative y, then top plus offset relative to the
                // parent, less the parent's content offset.
                this.y = this.TryGetProperty("mTop", -1);

                if (this.y == -1)
                {
                    this.y = this.TryGetProperty(AlternativeYPropertyName, -1);
                }

                if (this.y == -1)
                {
                    int t = this.TryGetProperty(OffsetPropertyName, 0);
                    this.y = this.Top + t;

                    if (this.Parent != null)
                    {
                        this.y += this.Parent.Y;

                        if (this.Parent.HasContentOffset)
                        {
                            this.y -= this.Parent.ContentOffsetY;
                        }
                    }
                }

                return this.y;
            }
        }

        public override int Width
        {
            get
            {
                this.LoadProperties();
                // Falls back to mRight minus mLeft when getWidth() is absent.
                int w = this.TryGetProperty("getWidth()", -1);
                if (w == -1)
                {
                    // Example: mRight=300 and mLeft=100 give 200. If both are absent the width is
                    // 0.
                    w = this.TryGetProperty("mRight", 0) - this.TryGetProperty("mLeft", 0);
                }

                return w;
            }
        }

        public override int Height
        {
            get
            {
                this.LoadProperties();
                // Falls back to mBottom minus mTop when getHeight() is absent, the same way as
                // Width.
                int h = this.TryGetProperty("getHeight()", -1);
                if (h == -1)
                {
                    h = this.TryGetProperty("mBottom", 0) - this.TryGetProperty("mTop", 0);
                }

                return h;
            }
        }

        public override string Text
        {
            get
            {
                this.LoadProperties();

                // Returns null, not an empty string, when the node has no text property.
                string text = this.TryGetProperty("text", null);

                return text;
            }
        }

        public override bool Visible
        {
            get
            {
                string text;
                this.LoadProperties();

                // LAYOUT_VISIBILITY takes precedence, and mVisibility is read only when it is
                // missing or empty. If both are absent the comparison sees "" and the node counts
                // as hidden.
                text = this.TryGetProperty("LAYOUT_VISIBILITY", "");

                if (string.IsNullOrEmpty(text))
                {
                    text = this.TryGetProperty("mVisibility", "");
                }

                return text.Equals("VISIBLE", StringComparison.OrdinalIgnoreCase);
            }
        }

        public override string ContentDescription
        {
            get
            {
                this.LoadProperties();
                string cd = this.TryGetProperty("getContentDescription()", string.Empty);
                return cd;
            }
        }

        public override string GetProperty(string attrName)
        {
            string attr;

            // The names Id, Name and Text match in any case and go through the computed
            // properties, so the "id/" prefix is removed. Any other name must match the parsed
            // property name exactly.
            if (attrName.Equals("Id", StringComparison.OrdinalIgnoreCase))
            {
                return this.Id;
            }

            if (attrName.Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                return this.Name;
            }

            if (attrName.Equals("Text", StringComparison.OrdinalIgnoreCase))
            {
                return this.Text;
            }

            this.LoadProperties();
            attr = this.TryGetProperty(attrName, string.Empty);
            // A property that exists but holds the empty-value marker is returned as "", the same
            // as a missing one.
            if (attr == EmptyValueMarker)
            {
                attr = string.Empty;
            }

            return attr;
        }

        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            this.LoadProperties();

            List<string> names = new List<string>();
            // Iterates the dictionary, not propertyList, so a name that appears twice in the data
            // is listed once.
            foreach (var p in this.properties)
            {
                if (withoutMain)
                {
                    string[] mainProps = new[] { "text", "resource-id", "LAYOUT_VISIBILITY", "mVisibility" };

                    if (mainProps.Contains(p.Value.Name))
                    {
                        continue;
                    }
                }

                names.Add(p.Value.Name);
            }

            return names;
        }

        public override Point ResolveCoordinates(int x, int y)
        {
            // Converts a point into coordinates relative to this element. Example: (150, 80) on an
            // element at X=100, Y=50 gives (50, 30).
            return new Point(x - this.X, y - this.Y);
        }

        #region Equtable

        public override bool Equals(object obj)
        {
            ElementHierarchy el;
            if (obj == null)
            {
                return false;
            }
            else if (this.GetType() != obj.GetType())
            {
                return false;
            }
            else
            { 
                el = (ElementHierarchy)obj;
            }

            // Only the full name decides equality, and the hash.
            return this.fullName == el.fullName;
        }

        public static bool operator ==(ElementHierarchy a, ElementHierarchy b)
        {
            // The casts to object compare references and keep these checks from calling this
            // operator again.
            if ((object)a == (object)b)
            {
                return true;
            }
            else if ((object)a == null)
            {
                return false;
            }
            else if ((object)b == null)
            {
                return false;
            }
            else
            {
                return a.Equals(b);
            }
        }

        public static bool operator !=(ElementHierarchy a, ElementHierarchy b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return this.fullName;
        }

        public override int GetHashCode()
        {
            // The hash is computed once and cached, with -1 meaning not yet computed, and is built
            // from the full name, which alone decides Equals.
            if (this.hashCode == -1)
            {
                this.hashCode = 5;

                // A null fullName gives 67*5 = 335.
                this.hashCode = (67 * this.hashCode) + (this.fullName != null ? this.fullName.GetHashCode() : 0);
            }

            return this.hashCode;
        }

        #endregion

        private static readonly string[] BigValuesPossible = new string[] { "text", "resource-id" };

        /// <summary>
        /// Only one marker is listed. HasContentOffset checks fullName for the marker followed by
        /// ": ".
        /// </summary>
        private static readonly string[] ContentOffsetValuesPossible = new string[] { "<content-offset-marker>" };

        private bool HasContentOffset
        {
            get { return ContentOffsetValuesPossible.Any(x => this.fullName.Contains(x + ": ")); }
        }

        private int ContentOffsetX
        {
            // Content offsets default to 0 when they are absent or not an integer. They are
            // subtracted from a child's position.
            get { return this.TryGetProperty(ContentOffsetXPropertyName, 0); }
        }

        private int ContentOffsetY
        {
            get { return this.TryGetProperty(ContentOffsetYPropertyName, 0); }
        }

        private int Top
        {
            get
            {
                this.LoadProperties();
                // The local top edge, read without offsets. It is used only by the Y fallback.
                int top = this.TryGetProperty("top", 0);

                return top;
            } 
        }

        private int Left
        {
            get
            {
                this.LoadProperties();
                int left = this.TryGetProperty("left", 0);

                return left;
            }
        }

        private int TryGetProperty(string name, int defaultValue)
        {
            // A missing name or a value that is not a whole integer, such as "12px", gives the
            // default.
            if (!this.properties.ContainsKey(name))
            {
                return defaultValue;
            }

            Property p = this.properties[name];
            int parsed;
            if (p != null && int.TryParse(p.Value, out parsed))
            {
                return parsed;
            }

            return defaultValue;
        }

        private bool TryGetProperty(string name, bool defaultValue)
        {
            if (!this.properties.ContainsKey(name))
            {
                return defaultValue;
            }

            Property p = this.properties[name];
            bool parsed;
            // bool.TryParse accepts "true" or "false" in any case. Any other text gives the
            // default.
            if (p != null && bool.TryParse(p.Value, out parsed))
            {
                return parsed;
            }

            return defaultValue;
        }

        private string TryGetProperty(string name, string defaultValue)
        {
            if (!this.properties.ContainsKey(name))
            {
                return defaultValue;
            }
            // Returns the raw value, with no parsing and no handling of the empty-value marker.
            return this.properties[name].Value;
        }

        private void LoadProperties()
        {
            // The flag makes parsing run once per instance, so every getter can call this freely.
            if (this.propertiesLoaded)
            {
                return;
            }

            int i = 0;
            while (true)
            {
                // Each entry has the form name=length,value followed by one separator character.
                // The length counts the value's characters, so a value may itself contain '=' or
                // ','. If no further '=' is found, IndexOf returns -1 and the data is rejected.
                int equalsIndex = this.data.IndexOf('=', i);
                if (equalsIndex < i)
                {
                    throw new FormatException(this.data);
                }
                Property p = new Property
                {
                    Name = this.data.Substring(i, equalsIndex - i)
                };
                // A prefix up to the first colon is dropped, so "layout:mLeft" is stored as
                // "mLeft".
                int colon = p.Name.IndexOf(':');
                if (colon != -1)
                {
                    p.Name = p.Name.Substring(colon + 1);
                }
                int valueStartIndex = this.data.IndexOf(',', equalsIndex + 1);
                int valueLength;
                // If the length does not parse, it becomes 0 and the value is read as empty.
                int.TryParse(this.data.Substring(equalsIndex + 1, valueStartIndex - equalsIndex - 1), out valueLength);
                // Trace for "mLeft=2,10 text=3,abc": '=' is at 5 and ',' at 7, the length is 2,
                // and the value is the slice at 8 of length 2, "10". i becomes 10 and then 11
                // after skipping the separator. The second entry is read the same way, giving
                // "abc" and i=21, which ends the loop.
                i = valueStartIndex + 1 + valueLength;
                p.Value = this.data.Substring(valueStartIndex + 1, valueLength);
                this.propertyList.Add(p);
                // propertyList keeps every entry, but the dictionary keeps only the first value
                // for a repeated name.
                if (!this.properties.ContainsKey(p.Name))
                {
                    this.properties.Add(p.Name, p);
                }
                if (i >= this.data.Length)
                {
                    break;
                }
                i++;
            }

            this.propertiesLoaded = true;
        }
    }
}

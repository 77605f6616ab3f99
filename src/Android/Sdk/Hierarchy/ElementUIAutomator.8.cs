/*
 * Builds one UI element from a UIAutomator XML node by parsing its bounds into position, size and
 * center and picking out index, text, resource id, class name and content description. It also
 * copies the node's attributes, plus the computed geometry, into the attributes dictionary.
 * initAttributesExtra writes width, height, xc and yc, so it should run after initBoundsAndMore
 * has set them. The overridden properties expose these fields. GetProperty maps a few names onto
 * them and otherwise reads the dictionary. Equality and hashing depend only on ElementId.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android.Sdk.Hierarchy
{
    partial class ElementUIAutomator : Element
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initAttributesExtra(XmlNode node)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                attributes.Add(attr.Name, attr.Value.ToString());
            }

            attributes.Add("width", width.ToString());
            attributes.Add("height", height.ToString());
            // The locationX and locationY keys hold the center point (xc, yc), not the top-left
            // corner that the X and Y properties return.
            attributes.Add("locationX", xc.ToString());
            attributes.Add("locationY", yc.ToString());

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initBoundsAndMore(XmlNode node)
        {
            bounds = node.Attributes[@"bounds"]?.Value;

            // When bounds is missing or does not match the pattern, the geometry fields are left
            // as they were.
            if (bounds != null)
            {
                // Example: "[10,20][110,70]" gives locationX=10, locationY=20, right=110 and
                // bottom=70, so width=100, height=50, xc=60 and yc=45. Negative coordinates are
                // accepted by the optional minus sign.
                var boundsMatch = Regex.Match(bounds, @"\[(?<x1>-?\d+),(?<y1>-?\d+)\]\[(?<x2>-?\d+),(?<y2>-?\d+)\]");

                if (boundsMatch.Success)
                {
                    int right;
                    int bottom;
                    // The regex guarantees digits, so TryParse fails only when a number exceeds
                    // the int range, and then it writes 0.
                    int.TryParse(boundsMatch.Groups["x1"].Value, out locationX);
                    int.TryParse(boundsMatch.Groups["y1"].Value, out locationY);
                    int.TryParse(boundsMatch.Groups["x2"].Value, out right);
                    int.TryParse(boundsMatch.Groups["y2"].Value, out bottom);
                    width = right - locationX;
                    height = bottom - locationY;
                    // Integer division truncates, so a width of 101 puts the center 50 pixels from
                    // the left edge.
                    xc = locationX + width / 2;
                    yc = locationY + height / 2;
                }
            }

            // A missing index attribute passes null to TryParse, which leaves index at 0.
            int.TryParse(node.Attributes[@"index"]?.Value, out index);

            text = node.Attributes[@"text"]?.Value.Trim();
            resourceId = node.Attributes[@"resource-id"]?.Value;

            // The id is derived only if nothing has set it yet. For example,
            // "com.app:id/button_ok" yields "button_ok", and a value without ":id/" is kept whole
            // after trimming.
            if (id == null && resourceId != null)
            {
                var idMatch = Regex.Match(resourceId, @":id/(?<id>.+)$");
                if (idMatch.Success)
                {
                    id = idMatch.Groups[@"id"].Value;
                }
                else
                {
                    id = resourceId.Trim();
                }
            }

            name = node.Attributes["class"]?.Value;

            if (name != null)
            {
                // Keeps only the last dotted segment, e.g. "android.widget.Button" becomes
                // "Button". An undotted name is kept as is.
                classname = name.Split('.').LastOrDefault();
            }

            contentdesc = node.Attributes[@"content-desc"]?.Value.Trim();
        }

        public override string FullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string full_text;

                // Text takes priority over content-desc, and at most one of them appears. Example:
                // "Button(index=2, text='OK', bounds=[0,0][10,10], element=…)".
                if (string.IsNullOrEmpty(text))
                {
                    if (string.IsNullOrEmpty(contentdesc))
                    {
                        full_text = "";
                    }
                    else
                    {
                        full_text = $", content-desc='{contentdesc}'";
                    }
                }
                else
                {
                    full_text = $", text='{text}'";
                }

                return $"{classname}(index={index}{full_text}, bounds={bounds}, element={ElementId})";
            }
        }

        public override int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return height; }
        }
        public override string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
        }
        public override bool IsBig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }
        }
        public override string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return text; }
        }
        public override string ContentDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return contentdesc; }
        }
        public override bool Visible
        {
            // Depends only on the parsed size, so an element whose bounds were never parsed keeps
            // whatever width and height it already had.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Width > 0 && Height > 0); }
        }
        public override int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return width; }
        }
        public override int X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return locationX; }
        }
        public override int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return locationY; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            // With withoutMain set, the id, text and content-desc keys are dropped. The remaining
            // keys are sorted with the default string ordering.
            return attributes.Select((c) => c.Key).Where((c) =>
            {
                if (withoutMain == true)
                {
                    if (c.Equals(@"id") || c.Equals(@"text") || c.Equals(@"content-desc"))
                    {
                        return false;
                    }
                }

                return true;
            }).OrderBy((c) => c).ToList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetProperty(string attrName)
        {
            // The special names are matched case-insensitively. Both "id" and "resource-id" return
            // the shortened Id rather than the raw resource-id, and "name" returns the full dotted
            // class name.
            if (attrName.Equals(@"id", StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }
            if (attrName.Equals(@"resource-id", StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }
            if (attrName.Equals(@"name", StringComparison.OrdinalIgnoreCase))
            {
                return Name;
            }
            if (attrName.Equals(@"text", StringComparison.OrdinalIgnoreCase))
            {
                return Text;
            }
            if (attrName.Equals(@"content-desc", StringComparison.OrdinalIgnoreCase))
            {
                return ContentDescription;
            }
            if (attrName.Equals("visible", StringComparison.OrdinalIgnoreCase))
            {
                return Visible.ToString();
            }
            string value;
            if (attributes.TryGetValue(attrName, out value))
            {
                return value;
            }
            else
            {
                // Unknown names return an empty string rather than null, so callers cannot tell a
                // missing attribute from an empty one.
                return "";
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override System.Drawing.Point ResolveCoordinates(int x, int y)
        {
            // Converts screen coordinates into coordinates relative to the element's top-left
            // corner. For example, (70,40) on an element at (10,20) gives (60,20).
            return new System.Drawing.Point(x - X, y - Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
        {
            // The object casts compare references directly, so the check does not call this
            // operator again and recurse.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(ElementUIAutomator a, ElementUIAutomator b)
        {

            return !(a == b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return FullName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            ElementUIAutomator test = obj as ElementUIAutomator;
            // Two elements are equal exactly when their ElementId values match, whatever their
            // other fields hold.
            return test != null && ElementId == test.ElementId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Built only from ElementId, so elements that compare equal also produce the same hash
            // code.
            return 1926010698 + ElementId.GetHashCode();
        }
    }
}

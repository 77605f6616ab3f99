using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android.Sdk.Hierarchy
{
    internal partial class ElementUIAutomator : Element
    {
        #region Construct

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseAttributes(XmlNode node)
        {
            {
                var enumerator = node.Attributes.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        XmlAttribute xmlAttribute = (XmlAttribute) enumerator.Current;
                        // Add throws on a duplicate key, so this dictionary must start empty for
                        // each node.
                        attributes.Add(xmlAttribute.Name, xmlAttribute.Value);
                    }
                }

                finally
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            // These four keys are added after the node's own attributes. Dictionary.Add throws if
            // the node already carries an attribute with the same name, and it also throws if this
            // method runs twice on one instance.
            attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272254),
                width.ToString());
            attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272268), height.ToString());
            attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292934), centerX.ToString());
            attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292954), centerY.ToString());
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseNode(XmlNode node)
        {
            // When the bounds attribute is missing or does not match, position, size and centre
            // keep their earlier values.
            bounds =
                node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292918)]?.Value;
            if (bounds != null)
            {
                var boundsMatch =
                    Regex.Match(bounds, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082722));
                if (boundsMatch.Success)
                {
                    // TryParse results are ignored. A group that fails to parse yields 0 rather
                    // than an exception.
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859346)]
                            .Value, out x);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859388)]
                            .Value, out y);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(543658)]
                            .Value, out int right);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082824)]
                            .Value, out int bottom);
                    // Width and height come from the two opposite corners, so a corner that fails
                    // to parse leaves 0 and gives a negative or oversized extent. For corners
                    // (100,200) and (300,260), width is 200 and height is 60.
                    width = right - x;
                    height = bottom - y;
                    // The centre uses integer division and rounds toward zero. A width of 201 from
                    // x 100 gives a centre x of 200.
                    centerX = x + width / 2;
                    centerY = y + height / 2;
                }
            }

            // A missing or non-numeric attribute leaves this field at 0.
            int.TryParse(node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293276)]?.Value,
                out index);
            // Text, description and hint are trimmed, and they stay null when the attribute is
            // absent. They are never empty by default.
            text = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806)]?.Value.Trim();
            resourceId = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293470)]?.Value;
            // Id is filled only once. A value that is already set is kept, and the raw attribute
            // is consulted only when Id is still null.
            if (id == null && resourceId != null)
            {
                var idMatch =
                    Regex.Match(resourceId, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082832));
                if (idMatch.Success)
                {
                    // When the pattern matches, only the captured group is kept. Otherwise the
                    // whole trimmed attribute becomes the Id.
                    id = idMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190)].Value;
                }
                else
                {
                    id = resourceId.Trim();
                }
            }

            className =
                node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293014)]?.Value;
            if (className != null)
            {
                // Only the last dot-separated segment is kept as the short class name. A value
                // with no dot is kept whole, and a trailing dot gives an empty string.
                shortClassName = className.Split('.').LastOrDefault();
            }

            contentDescription = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818)]?.Value.Trim();
            hint =
                node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846)]?.Value.Trim();
        }

        public override string FullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
                // The label prefers text, then content description, then hint. Empty strings count
                // as absent, so the next choice is used.
                if (!string.IsNullOrEmpty(text))
                    label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(241178) + text +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
                else if (!string.IsNullOrEmpty(contentDescription))
                    label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082858) + contentDescription +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082866);
                else if (!string.IsNullOrEmpty(hint))
                    label = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082858) + hint +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082866);
                return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082874),
                    index, shortClassName, label, bounds, ElementId);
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
            get { return className; }
        }

        public override string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return text; }
        }

        public override string ContentDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return contentDescription; }
        }

        public override string Hint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hint; }
        }

        public override bool Visible
        {
            // An element with zero or negative width or height counts as not visible.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Width > 0 && Height > 0; }
        }

        public override int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return width; }
        }

        public override int X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return x; }
        }

        public override int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return y; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            // With withoutMain set, the keys that have dedicated properties are left out. The list
            // is always sorted by ordinal-aware default string order.
            return attributes.Select((KeyValuePair<string, string> c) => c.Key)
                .Where((string c) => !withoutMain ||
                                     !c.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190)) &&
                                     !c.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806)) &&
                                     !c.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818)) &&
                                     !c.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846)))
                .OrderBy((string c) => c)
                .ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetProperty(string attrName)
        {
            // Names in this chain match case-insensitively, but the final dictionary lookup is
            // case-sensitive.
            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190),
                StringComparison.OrdinalIgnoreCase) || attrName.Equals(
                btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082920),
                StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }

            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272198),
                StringComparison.OrdinalIgnoreCase))
            {
                return Name;
            }

            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806),
                StringComparison.OrdinalIgnoreCase))
            {
                return Text;
            }

            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818),
                StringComparison.OrdinalIgnoreCase))
            {
                return ContentDescription;
            }

            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846), StringComparison.OrdinalIgnoreCase))
            {
                return Hint;
            }

            if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(897594),
                StringComparison.OrdinalIgnoreCase))
            {
                // This returns the text of the computed visibility, not a stored attribute.
                return Visible.ToString();
            }

            // An unknown name returns an empty string and never null.
            return attributes.TryGetValue(attrName, out string value) ? value : "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Point ResolveCoordinates(int x, int y)
        {
            // This converts screen coordinates into coordinates relative to the element's top-left
            // corner. A screen point (150,230) on an element at (100,200) gives (50,30).
            return new Point(x - X, y - Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
        {
            // Reference equality covers the case where both sides are null.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null)
            {
                return false;
            }

            if (b is null)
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
            // Equality depends only on ElementId. Two nodes with the same ElementId are equal even
            // when their bounds or text differ.
            return obj is ElementUIAutomator o && ElementId == o.ElementId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The hash uses ElementId only, in keeping with Equals. ElementId must not be null
            // when hashed.
            return 1926010698 + ElementId.GetHashCode();
        }
    }
}

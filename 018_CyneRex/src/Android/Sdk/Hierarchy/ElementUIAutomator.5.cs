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
        private void ParseAttributes(XmlNode a)
        {
            {
                var enumerator = a.Attributes.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        XmlAttribute xmlAttribute = (XmlAttribute) enumerator.Current;
                        // Add throws on a duplicate key, so this dictionary must start empty for
                        // each node.
                        N5iaNF46wg9.Add(xmlAttribute.Name, xmlAttribute.Value);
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
            N5iaNF46wg9.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272254),
                S8SaNbcQnYV.ToString());
            N5iaNF46wg9.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272268), BvIaNIF2guG.ToString());
            N5iaNF46wg9.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292934), qwnaN3WP0vh.ToString());
            N5iaNF46wg9.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292954), yDpaNRxWY0l.ToString());
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseNode(XmlNode a)
        {
            // When the bounds attribute is missing or does not match, position, size and centre
            // keep their earlier values.
            jgbaNmVbauF =
                a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292918)]?.Value;
            if (jgbaNmVbauF != null)
            {
                var boundsMatch =
                    Regex.Match(jgbaNmVbauF, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082722));
                if (boundsMatch.Success)
                {
                    // TryParse results are ignored. A group that fails to parse yields 0 rather
                    // than an exception.
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859346)]
                            .Value, out ixwaNy6nVG0);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859388)]
                            .Value, out hg5aN1cc4Ul);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(543658)]
                            .Value, out int c);
                    int.TryParse(
                        boundsMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082824)]
                            .Value, out int d);
                    // Width and height come from the two opposite corners, so a corner that fails
                    // to parse leaves 0 and gives a negative or oversized extent. For corners
                    // (100,200) and (300,260), width is 200 and height is 60.
                    S8SaNbcQnYV = c - ixwaNy6nVG0;
                    BvIaNIF2guG = d - hg5aN1cc4Ul;
                    // The centre uses integer division and rounds toward zero. A width of 201 from
                    // x 100 gives a centre x of 200.
                    qwnaN3WP0vh = ixwaNy6nVG0 + S8SaNbcQnYV / 2;
                    yDpaNRxWY0l = hg5aN1cc4Ul + BvIaNIF2guG / 2;
                }
            }

            // A missing or non-numeric attribute leaves this field at 0.
            int.TryParse(a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293276)]?.Value,
                out CysaNhZWIcW);
            // Text, description and hint are trimmed, and they stay null when the attribute is
            // absent. They are never empty by default.
            HrdaNYmMc4J = a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806)]?.Value.Trim();
            PPjaNC2YeAV = a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293470)]?.Value;
            // Id is filled only once. A value that is already set is kept, and the raw attribute
            // is consulted only when Id is still null.
            if (vTyaNgNA7la == null && PPjaNC2YeAV != null)
            {
                var idMatch =
                    Regex.Match(PPjaNC2YeAV, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082832));
                if (idMatch.Success)
                {
                    // When the pattern matches, only the captured group is kept. Otherwise the
                    // whole trimmed attribute becomes the Id.
                    vTyaNgNA7la = idMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190)].Value;
                }
                else
                {
                    vTyaNgNA7la = PPjaNC2YeAV.Trim();
                }
            }

            x4YaNAYFpp3 =
                a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293014)]?.Value;
            if (x4YaNAYFpp3 != null)
            {
                // Only the last dot-separated segment is kept as the short class name. A value
                // with no dot is kept whole, and a trailing dot gives an empty string.
                pc5aNflYqdN = x4YaNAYFpp3.Split('.').LastOrDefault();
            }

            YAxaNH6CbAV = a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818)]?.Value.Trim();
            lFNaNTcNKe8 =
                a.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846)]?.Value.Trim();
        }

        public override string FullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string arg = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
                // The label prefers text, then content description, then hint. Empty strings count
                // as absent, so the next choice is used.
                if (!string.IsNullOrEmpty(HrdaNYmMc4J))
                    arg = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(241178) + HrdaNYmMc4J +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
                else if (!string.IsNullOrEmpty(YAxaNH6CbAV))
                    arg = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082858) + YAxaNH6CbAV +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082866);
                else if (!string.IsNullOrEmpty(lFNaNTcNKe8))
                    arg = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082858) + lFNaNTcNKe8 +
                          btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082866);
                return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082874),
                    CysaNhZWIcW, pc5aNflYqdN, arg, jgbaNmVbauF, ElementId);
            }
        }

        public override int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return BvIaNIF2guG; }
        }

        public override string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vTyaNgNA7la; }
        }

        public override bool IsBig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return x4YaNAYFpp3; }
        }

        public override string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HrdaNYmMc4J; }
        }

        public override string ContentDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return YAxaNH6CbAV; }
        }

        public override string Hint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lFNaNTcNKe8; }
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
            get { return S8SaNbcQnYV; }
        }

        public override int X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ixwaNy6nVG0; }
        }

        public override int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hg5aN1cc4Ul; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            // With withoutMain set, the keys that have dedicated properties are left out. The list
            // is always sorted by ordinal-aware default string order.
            return N5iaNF46wg9.Select((KeyValuePair<string, string> c) => c.Key)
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
            return N5iaNF46wg9.TryGetValue(attrName, out string value) ? value : "";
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

/*
 * Wraps one node of a view hierarchy dump and answers element queries from a packed property
 * string. CollectProperties parses that string once, on first use, into a name lookup and an
 * ordered list. Every property getter except FullName and Hint calls it before reading values. X
 * and Y are worked out lazily and cached, and may climb the Parent chain, so Parent must be set
 * before they are first read. Equality and hashing use only the full name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static Android.Sdk.AttributesConst;

namespace Android.Sdk.Hierarchy
{
    internal class ElementHierarchy : Element
    {
        /// <summary>
        /// Class names matched against the full name with an '@' appended; IsBig is true when any
        /// of them appears there.
        /// </summary>
        private static readonly string[] BigClassesArray;

        /// <summary>
        /// Packed text of "name=length,value" entries that CollectProperties parses; each value is
        /// taken by its declared length, so values may hold commas or spaces.
        /// </summary>
        private readonly string _node;
        /// <summary>
        /// Cache slot that GetHashCode fills only when it holds -1.
        /// </summary>
        private int _hashCode;
        private readonly string _fullName;
        /// <summary>
        /// Set once CollectProperties has finished, so parsing happens at most once per instance.
        /// </summary>
        private bool _isCollectProps;
        /// <summary>
        /// -1 means not yet computed, so a real coordinate of -1 is recomputed on every read.
        /// </summary>
        private int _x = -1;
        private int _y = -1;
        /// <summary>
        /// Holds the first property seen under each name; later duplicates only reach
        /// _mPropsSequence.
        /// </summary>
        private readonly Dictionary<string, Property> _mPropsDictionary;
        /// <summary>
        /// Every parsed property in the order it appears in _node, duplicates included.
        /// </summary>
        private readonly List<Property> _mPropsSequence;
        private ElementHierarchy _parent;
        private List<ElementHierarchy> _mNodeList;

        public ElementHierarchy Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public List<ElementHierarchy> Children
        {
            get { return _mNodeList; }
            set { _mNodeList = value; }
        }

        public override bool IsBig
        {
            get { return BigClassesArray.Any(name => _fullName.Contains(name + "@")); }
        }

        public override string Id
        {
            // Yields null when the resource id property is absent, an empty string when it equals
            // NoId, and otherwise the value with its first three characters dropped if it starts
            // with IdPrefix.
            get
            {
                CollectProperties();
                string resID = GetProperty(ResourceId, null);
                if (resID == null)
                {
                    return null;
                }
                if (resID.StartsWith(IdPrefix))
                {
                    resID = resID.Substring(3);
                }
                if (resID.Equals(NoId))
                {
                    return string.Empty;
                }
                return resID;
            }
        }
        public override string Name
        {
            get
            {
                CollectProperties();
                // The full name must contain '@', since an IndexOf result of -1 makes Substring
                // throw.
                int firstSpacePost = _fullName.IndexOf('@');
                return _fullName.Substring(0, firstSpacePost);
            }

        }


        public override string FullName
        {
            get { return _fullName; }
        }


        public override int X
        {
            // Takes the absolute x, then the layout x, and only then sums left, scroll offset and
            // the parent's X. For example, with left 10, no offset and a root parent whose left is
            // 100 and whose X is 100, the result is 10 + 100 - 100 = 10.
            get
            {
                if (_x != -1)
                    return _x;
                CollectProperties();
                _x = GetProperty(AbsoluteX, -1);
                if (_x != -1)
                    return _x;
                _x = GetProperty(LayoutX, -1);
                if (_x != -1)
                    return _x;
                int offset = GetProperty(ScrollOffset, 0);
                _x = Left + offset;
                if (Parent != null)
                {
                    _x += Parent.X;
                    // A root parent's X already includes its own raw left, so that value is
                    // subtracted again to keep it out of its children's positions.
                    if (Parent.IsRoot())
                        _x -= Parent.RawLeft();
                }
                return _x;
            }
        }


        public override int Y
        {
            // Mirrors X using the vertical properties, the scroll offset and the parent's top.
            get
            {
                if (_y != -1)
                    return _y;
                CollectProperties();
                _y = GetProperty(AbsoluteY, -1);
                if (_y != -1)
                    return _y;
                _y = GetProperty(LayoutY, -1);
                if (_y != -1)
                    return _y;
                int offset = GetProperty(ScrollOffset, 0);
                _y = Top + offset;
                if (Parent != null)
                {
                    _y += Parent.Y;
                    if (Parent.IsRoot())
                        _y -= Parent.RawTop();
                }
                return _y;
            }
        }

        public override int Width
        {
            get
            {
                CollectProperties();
                // Falls back from BoundsWidth to BoundsRight, and to 0 when neither parses as an
                // integer.
                int width = GetProperty(BoundsWidth, -1);
                if (width == -1)
                    width = GetProperty(BoundsRight, 0);
                return width;
            }
        }

        public override int Height
        {
            get
            {
                CollectProperties();
                int height = GetProperty(BoundsHeight, -1);
                if (height == -1)
                    height = GetProperty(BoundsBottom, 0);
                return height;
            }
        }

        public override string Text
        {
            get
            {
                CollectProperties();
                return GetProperty(XmlText, null);
            }
        }

        public override bool Visible
        {
            get
            {
                CollectProperties();
                // Reads the focusable flag and falls back to ImportantForAccessibility only when
                // that flag is missing; only a case-insensitive "true" counts as visible.
                string f = GetProperty(Focusable, "");
                if (f == "")
                {
                    f = GetProperty(ImportantForAccessibility, "");
                }

                return string.Equals(f, "true", StringComparison.OrdinalIgnoreCase);
            }
        }


        public override string ContentDescription
        {
            get { CollectProperties(); return GetProperty(ContentDesc, string.Empty); }
        }


        public override string Hint
        {
            get { return string.Empty; }
        }



        public override string GetProperty(string attrName)
        {
            // Id, name and text attributes are matched case-insensitively and go to the matching
            // property, so they get that property's null handling and id trimming.
            if (attrName.Equals(IdAttribute, StringComparison.OrdinalIgnoreCase))
                return Id;
            if (attrName.Equals(NameAttribute, StringComparison.OrdinalIgnoreCase))
                return Name;
            if (attrName.Equals(TextAttribute, StringComparison.OrdinalIgnoreCase))
                return Text;
            CollectProperties();
            string val = GetProperty(attrName, string.Empty);

            // Missing properties and those whose value equals NullValue both come back as an empty
            // string.
            if (val.Equals(NullValue))
            {
                val = string.Empty;
            }
            return val;
        }



        public override List<string> GetAllPropertyName(bool withoutMain = false)
        {
            CollectProperties();
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, Property> pair in _mPropsDictionary)
            {
                // With withoutMain set, the text, resource id, focusable and accessibility entries
                // are skipped.
                if ((!withoutMain) ||
                   ((!pair.Value.Name.Equals("text"))
                    && (!pair.Value.Name.Equals(ResourceId))
                    && (!pair.Value.Name.Equals(Focusable))
                    && (!pair.Value.Name.Equals(ImportantForAccessibility))))
                {
                    list.Add(pair.Value.Name);
                }
            }
            return list;
        }

        public override Point ResolveCoordinates(int x, int y)
        {
            // Turns screen coordinates into coordinates relative to this element, e.g. (150, 80)
            // against X 110 and Y 50 gives (40, 30).
            return new Point(x - this.X, y - this.Y);
        }
        public override bool Equals(object obj)
        {
            // Requires the same runtime type, then compares full names only, matching GetHashCode.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var o = (ElementHierarchy)obj;

            return string.Equals(_fullName, o._fullName);
        }

        public static bool operator ==(ElementHierarchy a, ElementHierarchy b)
        {
            // Identical references, including two nulls, count as equal before Equals is reached.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (ReferenceEquals(a, null))
            {
                return false;
            }

            if (ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ElementHierarchy a, ElementHierarchy b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return _fullName;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = _hashCode;
                if (hash == -1)
                {
                    hash = 5;
                    // Starts from 5 and mixes in the full name, which alone decides Equals, with
                    // the multiplier 67.
                    hash = 67 * hash + (_fullName != null ? _fullName.GetHashCode() : 0);
                    _hashCode = hash;
                }
                return _hashCode;
            }
        }

        static ElementHierarchy()
        {
            BigClassesArray = new[] { "android.webkit.WebView", "<unreadable>" };
        }

        private int GetProperty(string name, int defaultValue)
        {
            // Gives the default when the key is missing or its value does not parse as an integer.
            if (!_mPropsDictionary.ContainsKey(name))
                return defaultValue;
            Property property = _mPropsDictionary[name];
            int value;
            if (property != null && int.TryParse(property.Value, out value))
                return value;
            return defaultValue;
        }

        private bool GetProperty(string name, bool defaultValue)
        {
            if (!_mPropsDictionary.ContainsKey(name))
                return defaultValue;
            Property property = _mPropsDictionary[name];
            bool value;
            if (property != null && bool.TryParse(property.Value, out value))
                return value;
            return defaultValue;
        }

        private string GetProperty(string name, string defaultValue)
        {
            if (!_mPropsDictionary.ContainsKey(name))
                return defaultValue;
            // Returns the stored value as is, which can be null if the Property has a null Value.
            return _mPropsDictionary[name].Value;
        }

        private void CollectProperties()
        {
            if (_isCollectProps)
                return;

            int start = 0;
            bool done;
            do
            {
                // A missing '=' makes IndexOf return -1, which is below start, so malformed text
                // raises FormatException with the whole node.
                int equalsPos = _node.IndexOf('=', start);
                if (equalsPos < start)
                    throw new FormatException(_node);

                Property property = new Property();
                property.Name = _node.Substring(start, equalsPos - start);
                // Drops any prefix up to the first colon, so "text:mText" is stored as "mText".
                int colonPos = property.Name.IndexOf(':');
                if (colonPos != -1)
                    property.Name = property.Name.Substring(colonPos + 1);

                int commaPos = _node.IndexOf(',', equalsPos + 1);
                int length;
                // An unparsable length leaves length at 0, which gives an empty value.
                int.TryParse(_node.Substring(equalsPos + 1, commaPos - equalsPos - 1), out length);
                // Example: for "mID=5,id/ok x=..." the value is "id/ok" and start lands on the
                // space at index 11. The increment below skips that separator.
                start = commaPos + 1 + length;
                property.Value = _node.Substring(commaPos + 1, length);

                _mPropsSequence.Add(property);
                if (!_mPropsDictionary.ContainsKey(property.Name))
                    _mPropsDictionary.Add(property.Name, property);

                done = start >= _node.Length;
                if (!done)
                    start++;
            }
            while (!done);

            _isCollectProps = true;
        }

        private bool IsRoot()
              => Parent == null || RootClassesArray.Any(name => _fullName.Contains(name + "@"));

        private readonly static string[] RootClassesArray = new string[]
        {
            "<hierarchy rotation=\"0\"/>"
        };


        /// <summary>
        /// Unlike Left, this reads the dictionary directly without calling CollectProperties first.
        /// </summary>
        private int RawLeft()
        {
            return GetProperty("left", 0);
        }

        private int RawTop()
        {
            return GetProperty("top", 0);
        }

        private int Top
        {
            get
            {
                CollectProperties();
                return GetProperty("top", 0);
            }
        }

        private int Left
        {
            get
            {
                CollectProperties();
                return GetProperty("left", 0);
            }
        }
    }
}

/*
 * Wraps one node of a UI Automator XML hierarchy dump as an Element, turning its attributes into
 * fields and serving them through the Element overrides. FillBounds reads bounds, index, text,
 * resource-id, class, content-desc and hint into fields. Update copies every XML attribute into
 * m_attributes and then adds width, height and centre values, so it reads the geometry FillBounds
 * computed and must run after it. GetProperty and GetAllPropertyName answer lookups from those
 * fields and that map, while equality and hashing depend only on ElementId.
 */
namespace Android.Sdk.Hierarchy
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Text.RegularExpressions;
	using System.Xml;

	internal class ElementUIAutomator : Element
	{
		public override string FullName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The last predicate uses the first non-empty value of text, then content
				// description, then hint. For example, index 2, class Button and text OK end in
				// [@text="OK"].
				string text = "";
				if (!string.IsNullOrEmpty(m_text))
				{
					text = "[@text=\"" + m_text + "\"]";
				}
				else if (!string.IsNullOrEmpty(m_contentDescription))
				{
					text = "[\"" + m_contentDescription + "\"]";
				}
				else if (!string.IsNullOrEmpty(m_hint))
				{
					text = "[\"" + m_hint + "\"]";
				}
				return string.Format("//android.widget.{1}[@index=\"{0}\"][@bounds=\"{3}\"][{4}]{2}", new object[] { m_index, m_shortClassName, text, m_bounds, ElementId });
			}
		}

		public override int Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_height;
			}
		}

		public override string Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_id;
			}
		}

		public override bool IsBig
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
		}

		public override string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_className;
			}
		}

		public override string Text
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_text;
			}
		}

		public override string ContentDescription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_contentDescription;
			}
		}

		public override string Hint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_hint;
			}
		}

		public override bool Visible
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Bounds whose right or bottom edge is not past the left or top edge give a width
				// or height of zero or less, which counts as not visible.
				return Width > 0 && Height > 0;
			}
		}

		public override int Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_width;
			}
		}

		public override int X
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_x;
			}
		}

		public override int Y
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_y;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Update(XmlNode node)
		{
			foreach (XmlAttribute attribute in node.Attributes)
			{
				m_attributes.Add(attribute.Name, attribute.Value);
			}
			// These derived keys are added after the node's own attributes, using the geometry
			// FillBounds has already stored.
			m_attributes.Add("width", m_width.ToString());
			m_attributes.Add("height", m_height.ToString());
			m_attributes.Add("center-x", m_centerX.ToString());
			m_attributes.Add("center-y", m_centerY.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillBounds(XmlNode node)
		{
			m_bounds = node.Attributes["bounds"]?.Value;
			if (m_bounds != null)
			{
				// Bounds "[10,20][110,70]" give x 10, y 20, width 100, height 50 and centre
				// (60,45). Integer division means a width of 101 still puts the centre 50 from the
				// left edge.
				Match match = Regex.Match(m_bounds, @"\[(?<bv1>-?\d+),(?<bv2>-?\d+)\]\[(?<bv3>-?\d+),(?<bv4>-?\d+)\]");
				if (match.Success)
				{
					int.TryParse(match.Groups["bv1"].Value, out m_x);
					int.TryParse(match.Groups["bv2"].Value, out m_y);
					int.TryParse(match.Groups["bv3"].Value, out int right);
					int.TryParse(match.Groups["bv4"].Value, out int bottom);
					m_width = right - m_x;
					m_height = bottom - m_y;
					m_centerX = m_x + m_width / 2;
					m_centerY = m_y + m_height / 2;
				}
			}
			// A missing or non-numeric index leaves m_index at 0, because TryParse returns 0 when
			// it fails.
			int.TryParse(node.Attributes["index"]?.Value, out m_index);
			// The null-conditional chain yields null for a missing attribute, and Trim is then
			// skipped.
			m_text = node.Attributes["text"]?.Value.Trim();
			m_resourceId = node.Attributes["resource-id"]?.Value;
			// An id that is already set is kept. Otherwise "com.app:id/login" yields "login", and
			// a resource-id with no slash is used whole after trimming.
			if (m_id == null && m_resourceId != null)
			{
				Match idMatch = Regex.Match(m_resourceId, @"[^/]+/(?<id>.+)");
				if (idMatch.Success)
				{
					m_id = idMatch.Groups["id"].Value;
				}
				else
				{
					m_id = m_resourceId.Trim();
				}
			}
			m_className = node.Attributes["class"]?.Value;
			if (m_className != null)
			{
				// "android.widget.TextView" becomes "TextView".
				m_shortClassName = m_className.Split(new char[] { '.' }).LastOrDefault();
			}
			m_contentDescription = node.Attributes["content-desc"]?.Value.Trim();
			m_hint = node.Attributes["hint"]?.Value.Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override List<string> GetAllPropertyName(bool withoutMain = false)
		{
			// withoutMain drops the four keys that have their own properties, and the remaining
			// names are returned sorted.
			return m_attributes.Select(c => c.Key)
				.Where(c => !withoutMain || (!c.Equals("id") && !c.Equals("text") && !c.Equals("content-desc") && !c.Equals("hint")))
				.OrderBy(c => c)
				.ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetProperty(string attrName)
		{
			string value;
			// Known names match case-insensitively and are answered from the parsed fields, so
			// "id" returns the short id rather than the raw resource-id. Any other name goes to
			// the attribute map, and an unknown name gives an empty string.
			if (attrName.Equals("id", StringComparison.OrdinalIgnoreCase))
			{
				return Id;
			}
			if (attrName.Equals("@id", StringComparison.OrdinalIgnoreCase))
			{
				return Id;
			}
			if (attrName.Equals("@name", StringComparison.OrdinalIgnoreCase))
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
			if (attrName.Equals("hint", StringComparison.OrdinalIgnoreCase))
			{
				return Hint;
			}
			if (attrName.Equals("@visible", StringComparison.OrdinalIgnoreCase))
			{
				bool visible = Visible;
				// Gives "True" or "False".
				return visible.ToString();
			}
			if (m_attributes.TryGetValue(attrName, out value))
			{
				return value;
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Point ResolveCoordinates(int x, int y)
		{
			// Converts screen coordinates to coordinates relative to the element's top-left
			// corner. The point (150,80) on an element at (10,20) becomes (140,60).
			return new Point(x - X, y - Y);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
		{
			// The reference check comes first so that two nulls compare equal before the null
			// checks run.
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
			ElementUIAutomator elementUIAutomator = obj as ElementUIAutomator;
			// Two wrappers with the same ElementId are equal even if their bounds or text differ.
			return (object)elementUIAutomator != null && ElementId == elementUIAutomator.ElementId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// The hash depends only on ElementId, which keeps it consistent with Equals.
			return 1926010698 + ElementId.GetHashCode();
		}
	}
}

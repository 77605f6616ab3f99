/*
 * Wraps one node of a UI Automator XML dump as an Element, turning its attributes into geometry,
 * identity and text fields. ParseNode reads bounds, index, text, resource-id, class, content-desc
 * and hint into fields. ParseAttributes copies every raw attribute plus the computed size and
 * center into a case-insensitive map, so those computed entries hold ParseNode's values only if
 * ParseNode ran first. Lookups prefer parsed fields and fall back to the map; equality and hashing
 * rest only on ElementId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Xml;

namespace Android.Sdk.Hierarchy
{
	internal class ElementUIAutomator : Element
	{
		/// <summary>
		/// Keys ignore case; Add throws if a key repeats, including an XML attribute whose name
		/// matches a computed key such as "centerX" in any casing.
		/// </summary>
		private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private int x;

		private int y;

		private int width;

		private int height;

		private int centerX;

		private int centerY;

		private int index;

		private string id;

		private string resourceId;

		private string text;

		private string className;

		private string shortClassName;

		private string bounds;

		private string contentDescription;

		private string hint;

		public override string FullName => string.Format("Element-{4}: @{1}/[{0}]{2} {3}", index, shortClassName, string.IsNullOrEmpty(text) ? (string.IsNullOrEmpty(contentDescription) ? (string.IsNullOrEmpty(hint) ? "" : " Desc=" + hint) : " Desc=" + contentDescription) : " Text=" + text, bounds, ElementId);

		public override int Height => height;

		public override string Id => id;

		public override bool IsBig => true;

		public override string Name => className;

		public override string Text => text;

		public override string ContentDescription => contentDescription;

		public override string Hint => hint;

		/// <summary>
		/// Missing, unmatched or inverted bounds leave width or height at zero or below, so the
		/// element reports not visible.
		/// </summary>
		public override bool Visible => Width > 0 && Height > 0;

		public override int Width => width;

		public override int X => x;

		public override int Y => y;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ParseAttributes(XmlNode node)
		{
			foreach (XmlAttribute attribute in node.Attributes)
			{
				properties.Add(attribute.Name, attribute.Value);
			}
			properties.Add("width", width.ToString());
			properties.Add("heigth", height.ToString());
			properties.Add("centerX", centerX.ToString());
			properties.Add("centerY", centerY.ToString());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ParseNode(XmlNode node)
		{
			bounds = node.Attributes["bounds"]?.Value;
			if (bounds != null)
			{
				// Accepts negative coordinates. Example: "[10,20][110,70]" gives x=10, y=20,
				// width=100, height=50, centerX=60, centerY=45. Without a match, geometry keeps
				// its earlier values.
				Match boundsMatch = Regex.Match(bounds, @"\[(?<x1>-?\d+),(?<y1>-?\d+)\]\[(?<x2>-?\d+),(?<y2>-?\d+)\]");
				if (boundsMatch.Success)
				{
					int.TryParse(boundsMatch.Groups["x1"].Value, out x);
					int.TryParse(boundsMatch.Groups["y1"].Value, out y);
					int.TryParse(boundsMatch.Groups["x2"].Value, out var right);
					int.TryParse(boundsMatch.Groups["y2"].Value, out var bottom);
					width = right - x;
					height = bottom - y;
					centerX = x + width / 2;
					centerY = y + height / 2;
				}
			}
			// A missing index makes TryParse fail on null and set index to 0.
			int.TryParse(node.Attributes["index"]?.Value, out index);
			text = node.Attributes["text"]?.Value.Trim();
			resourceId = node.Attributes["resource-id"]?.Value;
			// Id is only filled while still null, so an earlier value is kept. "com.app:id/login"
			// yields "login"; a value without "id/" is kept whole, trimmed.
			if (id == null && resourceId != null)
			{
				Match idMatch = Regex.Match(resourceId, @"id/(?<id>.+)$");
				id = idMatch.Success ? idMatch.Groups["id"].Value : resourceId.Trim();
			}
			className = node.Attributes["class"]?.Value;
			if (className != null)
			{
				// "android.widget.Button" becomes "Button".
				shortClassName = className.Split(new char[] { '.' }).LastOrDefault();
			}
			contentDescription = node.Attributes["content-desc"]?.Value.Trim();
			hint = node.Attributes["hint"]?.Value.Trim();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override List<string> GetAllPropertyName(bool withoutMain = false)
		{
			// withoutMain drops id, text, content-desc and hint using case-sensitive matches, so
			// differently cased keys stay; the result is sorted by name.
			return properties.Select((KeyValuePair<string, string> c) => c.Key).Where((string c) => withoutMain == false || (c.Equals("id") == false && c.Equals("text") == false && c.Equals("content-desc") == false && c.Equals("hint") == false)).OrderBy((string c) => c).ToList();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string GetProperty(string attrName)
		{
			// Named attributes come from parsed fields before the map; "resource-id" returns the
			// shortened Id, not the raw value, and unknown names return an empty string. A null
			// attrName throws here.
			if (attrName.Equals("id", StringComparison.OrdinalIgnoreCase))
			{
				return Id;
			}
			if (attrName.Equals("resource-id", StringComparison.OrdinalIgnoreCase))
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
			if (attrName.Equals("hint", StringComparison.OrdinalIgnoreCase))
			{
				return Hint;
			}
			if (attrName.Equals("visible", StringComparison.OrdinalIgnoreCase))
			{
				return Visible.ToString();
			}
			return properties.TryGetValue(attrName, out var value) ? value : "";
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override Point ResolveCoordinates(int x, int y)
		{
			// Turns a screen point into element-local coordinates: (70,45) with X=10, Y=20 gives
			// (60,25).
			return new Point(x - X, y - Y);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
		{
			// The default comparer treats two nulls as equal, one null as unequal, and otherwise
			// calls the Equals override.
			return System.Collections.Generic.EqualityComparer<ElementUIAutomator>.Default.Equals(a, b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool operator !=(ElementUIAutomator a, ElementUIAutomator b)
		{
			return !(a == b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return FullName;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			ElementUIAutomator elementUIAutomator = obj as ElementUIAutomator;
			if (elementUIAutomator != null)
			{
				return ElementId == elementUIAutomator.ElementId;
			}
			return false;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// Uses only ElementId, matching Equals, so equal elements hash alike.
			return 1926010698 + ElementId.GetHashCode();
		}
	}
}

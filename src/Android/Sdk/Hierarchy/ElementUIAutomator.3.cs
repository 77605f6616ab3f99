/*
 * Represents one node of a UI Automator XML dump as a hierarchy element. ParseAttributes reads the
 * node's bounds, index, text, resource id, class, content description and hint into fields.
 * FillProperties copies every XML attribute plus computed geometry into the property map. The
 * typed properties and GetProperty then serve those values, and equality rests only on the base
 * ElementId.
 */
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
		/// Builds a one-line label from index, short class name, the first non-empty of text,
		/// content description or hint, the raw bounds string, and ElementId. For example, index 2,
		/// class android.widget.Button, hint OK, bounds [0,0][10,10] and ElementId E give
		/// 2#Button|Hint="OK"[0,0][10,10]|E.
		/// </summary>
		public override string FullName
		{
			get
			{
				string text = "";
				if (!string.IsNullOrEmpty(this._text))
				{
					text = "Text=\"" + this._text;
				}
				else if (!string.IsNullOrEmpty(this._contentDescription))
				{
					text = "Hint=\"" + this._contentDescription + "\"";
				}
				else if (!string.IsNullOrEmpty(this._hint))
				{
					text = "Hint=\"" + this._hint + "\"";
				}
				return string.Format("{0}#{1}|{2}{3}|{4}", new object[]
				{
					this._index,
					this._shortClassName,
					text,
					this._bounds,
					base.ElementId
				});
			}
		}

		public override int Height
		{
			get
			{
				return this._height;
			}
		}

		public override string Id
		{
			get
			{
				return this._id;
			}
		}

		public override bool IsBig
		{
			get
			{
				return true;
			}
		}

		public override string Name
		{
			get
			{
				return this._className;
			}
		}

		public override string Text
		{
			get
			{
				return this._text;
			}
		}

		public override string ContentDescription
		{
			get
			{
				return this._contentDescription;
			}
		}

		public override string Hint
		{
			get
			{
				return this._hint;
			}
		}

		/// <summary>
		/// An element counts as visible only when both parsed dimensions are positive, so a node
		/// with no parsable bounds (width and height left at zero) is hidden.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return this.Width > 0 && this.Height > 0;
			}
		}

		public override int Width
		{
			get
			{
				return this._width;
			}
		}

		public override int X
		{
			get
			{
				return this._x;
			}
		}

		public override int Y
		{
			get
			{
				return this._y;
			}
		}

		/// <summary>
		/// Returns the stored property keys sorted; with withoutMain set it drops id, text,
		/// content-desc and hint, which have dedicated accessors.
		/// </summary>
		public override List<string> GetAllPropertyName(bool withoutMain = false)
		{
			return (from c in this._properties.Select((KeyValuePair<string, string> p) => p.Key)
			where !(withoutMain && (c.Equals("id") || c.Equals("text") || c.Equals("content-desc") || c.Equals("hint")))
			orderby c
			select c).ToList<string>();
		}

		public override string GetProperty(string attrName)
		{
			string text;
			// Well-known names match case-insensitively and are served from the parsed fields
			// rather than the map; both id and native-resource return Id.
			if ("id".Equals(attrName, StringComparison.OrdinalIgnoreCase))
			{
				text = this.Id;
			}
			else
			{
				if ("native-resource".Equals(attrName, StringComparison.OrdinalIgnoreCase))
				{
					text = this.Id;
				}
				else
				{
					if ("name".Equals(attrName, StringComparison.OrdinalIgnoreCase))
					{
						text = this.Name;
					}
					else
					{
						if ("text".Equals(attrName, StringComparison.OrdinalIgnoreCase))
						{
							text = this.Text;
						}
						else
						{
							if ("content-desc".Equals(attrName, StringComparison.OrdinalIgnoreCase))
							{
								text = this.ContentDescription;
							}
							else
							{
								if ("hint".Equals(attrName, StringComparison.OrdinalIgnoreCase))
								{
									text = this.Hint;
								}
								else
								{
									if ("visible".Equals(attrName, StringComparison.OrdinalIgnoreCase))
									{
										bool visible = this.Visible;
										text = visible.ToString();
									}
									else
									{
										string result;
										// Any other name is looked up in the property map, and a
										// missing key yields an empty string rather than null.
										if (!this._properties.TryGetValue(attrName, out result))
										{
											text = "";
										}
										else
										{
											text = result;
										}
									}
								}
							}
						}
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Converts a point to coordinates relative to the element's top-left corner: with X=10 and
		/// Y=20, the point (150,80) becomes (140,60).
		/// </summary>
		public override Point ResolveCoordinates(int x, int y)
		{
			return new Point(x - this.X, y - this.Y);
		}

		public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
		{
			// Same reference, including both null, is equal; exactly one null is unequal;
			// otherwise Equals compares ElementId.
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return false;
			}
			return a.Equals(b);
		}

		public static bool operator !=(ElementUIAutomator a, ElementUIAutomator b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return this.FullName;
		}

		public override bool Equals(object obj)
		{
			ElementUIAutomator elementUIAutomator = obj as ElementUIAutomator;
			// Identity is the ElementId alone, so two elements with different bounds or text still
			// compare equal if their ids match.
			return elementUIAutomator != null && base.ElementId == elementUIAutomator.ElementId;
		}

		public override int GetHashCode()
		{
			return 1926010698 + base.ElementId.GetHashCode();
		}

		/// <summary>
		/// Reads _width, _height, _centerX and _centerY, so those entries hold parsed values only
		/// when ParseAttributes has already run on this node.
		/// </summary>
		private void FillProperties(XmlNode element)
		{
			foreach (XmlAttribute attribute in element.Attributes)
			{
				this._properties.Add(attribute.Name, attribute.Value);
			}
			this._properties.Add("width", this._width.ToString());
			this._properties.Add("height", this._height.ToString());
			this._properties.Add("center-x", this._centerX.ToString());
			this._properties.Add("center-y", this._centerY.ToString());
		}

		private void ParseAttributes(XmlNode element)
		{
			int right = 0;
			int bottom = 0;
			this._bounds = element.Attributes["bounds"]?.Value;
			if (this._bounds != null)
			{
				// Bounds look like [left,top][right,bottom]; [10,20][110,70] gives X=10, Y=20,
				// width 100, height 50 and centre (60,45). Integer division floors the centre, so
				// a width of 101 still adds 50.
				Match match = Regex.Match(this._bounds, "\\[(?<x>[0-9]+),(?<y>[0-9]+)\\]\\[(?<w>[0-9]+),(?<h>[0-9]+)\\]");
				if (match.Success)
				{
					int.TryParse(match.Groups["x"].Value, out this._x);
					int.TryParse(match.Groups["y"].Value, out this._y);
					int.TryParse(match.Groups["w"].Value, out right);
					int.TryParse(match.Groups["h"].Value, out bottom);
					this._width = right - this._x;
					this._height = bottom - this._y;
					this._centerX = this._x + this._width / 2;
					this._centerY = this._y + this._height / 2;
				}
			}
			int.TryParse(element.Attributes["index"]?.Value, out this._index);
			this._text = element.Attributes["text"]?.Value.Trim();
			this._resourceId = element.Attributes["resource-id"]?.Value;
			// An existing _id is kept. Otherwise a resource id containing instance=3 yields the id
			// 3, and any other resource id is used trimmed.
			if (this._id == null && this._resourceId != null)
			{
				Match idMatch = Regex.Match(this._resourceId, "instance=(?<id>[0-9]+)");
				if (idMatch.Success)
				{
					this._id = idMatch.Groups["id"].Value;
				}
				else
				{
					this._id = this._resourceId.Trim();
				}
			}
			this._className = element.Attributes["class"]?.Value;
			if (this._className != null)
			{
				// Keeps the part after the last dot, so android.widget.TextView becomes TextView;
				// a name without dots is kept whole.
				this._shortClassName = this._className.Split(new char[]
				{
					'.'
				}).LastOrDefault<string>();
			}
			this._contentDescription = element.Attributes["content-desc"]?.Value.Trim();
			this._hint = element.Attributes["hint"]?.Value.Trim();
		}
	}
}

/*
 * Wraps one XML node as an Element. ParseNode reads the node's attributes into typed fields: the
 * bounds string becomes left, top, width, height and centre, and it also reads index, trimmed
 * text, id, name, short name, description and hint. FillAttributes copies every raw attribute,
 * plus the four computed geometry values, into a dictionary. The properties return the parsed
 * fields, GetProperty answers a few special names from them and falls back to the dictionary, and
 * GetAllPropertyName lists the dictionary keys. Equality and hashing depend only on the inherited
 * ElementId.
 */
#pragma warning disable
using System.Xml;
using System.Xml.XPath;
using System.Runtime;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
namespace Android.Sdk.Hierarchy
{
	/// <summary>
	/// Представляет элемент дерева представления для устройства.
	/// </summary>
	internal class ElementUIAutomator : Element
	{
		#pragma warning disable
		/// <summary>
		/// Holds the node's raw attributes plus the four geometry entries added by FillAttributes;
		/// it is the fallback source for GetProperty and the key source for GetAllPropertyName.
		/// </summary>
		private IDictionary<string, string> attributes;

		/// <summary>
		/// Assigned by ParseNode only while still null, so the first id parsed is kept.
		/// </summary>
		private string id;

		private string name;

		private string shortName;

		private string rawId;

		private int left;

		private int top;

		private int width;

		private int height;

		private string text;

		private string contentDescription;

		private string hint;

		/// <summary>
		/// The raw bounds attribute, kept unparsed and shown as-is in FullName.
		/// </summary>
		private string bounds;

		private int index;

		private int centerY;

		private int centerX;

		/// <summary>
		/// Reads width, height and the centre values, so ParseNode must have filled them first;
		/// otherwise it stores their default of 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillAttributes(XmlNode node)
		{
			foreach (XmlAttribute attribute in node.Attributes)
			{
				// IDictionary.Add throws on a key that is already present, so a second call on the
				// same dictionary fails at the first attribute.
				attributes.Add(attribute.Name, attribute.Value);
			}
			// These four computed entries are added after the raw ones, so a raw attribute with
			// the same key name makes these Add calls throw.
			attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272254), width.ToString());
			attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272268), height.ToString());
			attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292934), centerX.ToString());
			attributes.Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292954), centerY.ToString());
		}

		/// <summary>
		/// Missing attributes leave text, description and hint null, but a present attribute is
		/// trimmed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ParseNode(XmlNode node)
		{
			bounds = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292918)]?.Value;
			if (bounds != null)
			{
				// The pattern's named groups supply the four edges; if the pattern does not match,
				// all geometry fields keep their previous values.
				Match match = Regex.Match(bounds, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082782));
				if (match.Success)
				{
					int right;
					int bottom;
					// A failed TryParse writes 0 to its out variable, so an unparsable edge is
					// taken as 0 and can make width or height negative.
					int.TryParse(match.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859436)].Value, out left);
					int.TryParse(match.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(859478)].Value, out top);
					int.TryParse(match.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(543678)].Value, out right);
					int.TryParse(match.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082884)].Value, out bottom);
					// Example: left 100, right 305, top 40, bottom 90 gives width 205 and height
					// 50, so centerX = 100 + 102 = 202 (integer division) and centerY = 65.
					width = right - left;
					height = bottom - top;
					centerX = left + width / 2;
					centerY = top + height / 2;
				}
			}
			// A missing index attribute passes null, and TryParse then sets index to 0.
			int.TryParse(node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293276)]?.Value, out index);
			text = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806)]?.Value.Trim();
			rawId = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293470)]?.Value;
			// rawId is refreshed on every call, but id is derived from it only once.
			if (id == null && rawId != null)
			{
				// If the pattern matches, id is the named group; otherwise id is the whole raw id
				// with whitespace trimmed.
				Match idMatch = Regex.Match(rawId, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082892));
				if (idMatch.Success)
				{
					id = idMatch.Groups[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190)].Value;
				}
				else
				{
					id = rawId.Trim();
				}
			}
			name = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(293014)]?.Value;
			if (name != null)
			{
				// Keeps the last dot-separated segment, e.g. "a.b.Widget" gives "Widget"; a name
				// without dots is used whole.
				shortName = name.Split(new char[] { '.' }).LastOrDefault();
			}
			contentDescription = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818)]?.Value.Trim();
			hint = node.Attributes[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846)]?.Value.Trim();
		}

		/// <summary>
		/// Представляет полное имя для элемента.
		/// </summary>
		public override string FullName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Caption priority is text, then content description, then hint; when all three
				// are null or empty, the default string is used.
				string caption = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
				if (!string.IsNullOrEmpty(text))
				{
					caption = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(241178) + text + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(614);
				}
				else if (!string.IsNullOrEmpty(contentDescription))
				{
					caption = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082918) + contentDescription + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082926);
				}
				else if (!string.IsNullOrEmpty(hint))
				{
					caption = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082918) + hint + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082926);
				}
				// Format arguments are 0 = index, 1 = shortName, 2 = caption, 3 = raw bounds, 4 =
				// ElementId.
				return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082934), index, shortName, caption, bounds, ElementId);
			}
		}

		/// <summary>
		/// Высота элемента пользовательского интерфейса.
		/// </summary>
		public override int Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return height;
			}
		}

		/// <summary>
		/// Представляет уникальный идентификатор элемента.
		/// </summary>
		public override string Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Определяет размерность элемента.
		/// </summary>
		public override bool IsBig
		{
			// Returns true for every instance, regardless of size.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Представляет имя элемента.
		/// </summary>
		public override string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Текст, содержащийся внутри элемента.
		/// </summary>
		public override string Text
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text;
			}
		}

		/// <summary>
		/// Описание содержимого элемента.
		/// </summary>
		public override string ContentDescription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return contentDescription;
			}
		}

		/// <summary>
		/// Подсказка элемента.
		/// </summary>
		public override string Hint
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return hint;
			}
		}

		/// <summary>
		/// Определяет видимость элемента.
		/// </summary>
		public override bool Visible
		{
			// True only when both width and height are strictly positive, so a zero-area or
			// inverted bounds box counts as not visible.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Width > 0)
				{
					return Height > 0;
				}
				return false;
			}
		}

		/// <summary>
		/// Ширина элемента пользовательского интерфейса.
		/// </summary>
		public override int Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return width;
			}
		}

		/// <summary>
		/// Абсолютная координата левого края элемента.
		/// </summary>
		public override int X
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return left;
			}
		}

		/// <summary>
		/// Абсолютная координата верхнего края элемента
		/// </summary>
		public override int Y
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return top;
			}
		}

		/// <summary>
		/// Получает список имен атрибутов элемента.
		/// </summary>
		/// <param name="withoutMain">Не включать в список атрибуты элемента, получаемые без запроса <see cref="M:Android.Sdk.Hierarchy.ElementUIAutomator.GetProperty(System.String)" />.</param>
		/// <returns>Список с именами атрибутов элемента.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override List<string> GetAllPropertyName(bool withoutMain = false)
		{
			// With withoutMain set, it drops the same four keys that GetProperty serves first from
			// Id, Text, ContentDescription and Hint; this filter is an exact, case-sensitive
			// comparison. Keys are sorted with the default string comparer.
			return (from c in attributes.Select((KeyValuePair<string, string> c) => c.Key)
					where !withoutMain
						|| (c != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190)
							&& c != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806)
							&& c != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818)
							&& c != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846))
					orderby c
					select c).ToList();
		}

		/// <summary>
		/// Извлекает (глобально) значение свойства указанного элемента или значение упрощенного свойства.
		/// </summary>
		/// <param name="attrName">Имя свойства, извлекаемого для элемента. Регистронезависимо.</param>
		/// <returns>Значение свойства. Если свойство отсутствует у элемента, возвращает пустую строку.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetProperty(string attrName)
		{
			// The special names are matched case-insensitively before the dictionary is consulted,
			// so they return the parsed and trimmed fields, not the raw attribute values; a null
			// attrName throws here.
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272190), StringComparison.OrdinalIgnoreCase)
				|| attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1082980), StringComparison.OrdinalIgnoreCase))
			{
				return Id;
			}
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(272198), StringComparison.OrdinalIgnoreCase))
			{
				return Name;
			}
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292806), StringComparison.OrdinalIgnoreCase))
			{
				return Text;
			}
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292818), StringComparison.OrdinalIgnoreCase))
			{
				return ContentDescription;
			}
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(292846), StringComparison.OrdinalIgnoreCase))
			{
				return Hint;
			}
			// Visible has no stored attribute and is computed from the geometry, returned as
			// "True" or "False".
			if (attrName.Equals(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(897684), StringComparison.OrdinalIgnoreCase))
			{
				return Visible.ToString();
			}
			string value;
			// This lookup follows the dictionary's own comparer, so whether it ignores case
			// depends on how attributes was created.
			if (attributes.TryGetValue(attrName, out value))
			{
				return value;
			}
			return "";
		}

		/// <summary>
		/// Пересчитывает координаты абсолютной точки внутри элемента в координаты относительно элемента.
		/// </summary>
		/// <param name="x">Абсолютная координата X.</param>
		/// <param name="y">Абсолютная координата Y.</param>
		/// <returns>Координаты относительно элемента.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Point ResolveCoordinates(int x, int y)
		{
			// Example: for an element at X 100, Y 50, the point (130, 70) becomes (30, 20); points
			// left of or above the element give negative values.
			return new Point(x - X, y - Y);
		}

		/// <summary>
		/// Uses a reference check first, so two nulls are equal and exactly one null is unequal;
		/// only then does it compare through Equals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool operator ==(ElementUIAutomator a, ElementUIAutomator b)
		{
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

		/// <summary>
		/// Any object that is not an ElementUIAutomator is unequal; otherwise only ElementId is
		/// compared.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			ElementUIAutomator elementUIAutomator = obj as ElementUIAutomator;
			if (elementUIAutomator != null)
			{
				return ElementId == elementUIAutomator.ElementId;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// Based only on ElementId, so it stays consistent with Equals; the constant offset
			// does not change which elements collide.
			return 1926010698 + ElementId.GetHashCode();
		}
	}
}

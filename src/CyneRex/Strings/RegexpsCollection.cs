/*
 * Returns regular-expression patterns as read-only static string properties; none is anchored, so
 * matching can hit substrings.
 */
namespace CyneRex.Strings
{
	public static class RegexpsCollection
	{

		#region ElementHelper

		public static string ElementHelperTextMask1
		{
			get
			{
				return @"[a-zA-Z]+[a-zA-Z0-9_]*";
			}
		}
		public static string ElementHelperTextMask2
		{
			get
			{
				return @"[_0-9a-zA-Zа-яА-ЯёЁ\-\(\)\*',\ ]+";
			}
		}
		public static string ElementHelperTextMask3
		{
			get
			{
				return @"[_0-9a-zA-Zа-яА-ЯёЁ\-\(\)\*',]+[_0-9a-zA-Zа-яА-ЯёЁ\-\(\)\*',\ ]*";
			}
		}

		#endregion

		#region ProjectBar

		/// <summary>
		/// Differs from ProjectBarControlTextMask2 only by omitting ё and Ё, which lie outside the
		/// а-я and А-Я ranges.
		/// </summary>
		public static string ProjectBarControlTextMask1
		{
			get
			{
				return @"[_0-9a-zA-Zа-яА-Я\-\(\)\*',\ ]+";
			}
		}
		public static string ProjectBarControlTextMask2
		{
			get
			{
				return @"[_0-9a-zA-Zа-яА-ЯёЁ\-\(\)\*',\ ]+";
			}
		}

		#endregion

		#region HtmlTabControl

		public static string HtmlTabControlRegexp1
		{
			get
			{
				return @"[^А-Яа-яA-Za-z0-9_-]";
			}
		}

		#endregion

		#region CreateElementHelper

		/// <summary>
		/// {0} is a string.Format slot; the inserted text becomes group 1, which is tried before
		/// groups 2 and 3.
		/// </summary>
		public static string CreateElementHelperRegexp1
		{
			get
			{
				return @"({0})|([_0-9a-zA-Zа-яА-ЯёЁ\-\(\)\*',\ ]+)|(\s)";
			}
		}

		#endregion
	}
}

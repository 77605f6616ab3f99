/*
 * Exposes fixed Russian and Ukrainian interface strings as read-only static properties whose names
 * mirror or shorten their text.
 */
namespace CyneRex.Strings
{
	public static class StringsCollection
	{
		public static string когда_изображения_закончатся
		{
			get
			{
				return "когда изображения закончатся";
			}
		}

		public static string коли_зображень_уже_не
		{
			get
			{
				return "коли зображень уже не залишиться, натисніть \"підтвердити\"";
			}
		}

		public static string если_их_нет_нажмите_пропустить
		{
			get
			{
				return "если их нет, нажмите \"пропустить\"";
			}
		}

		public static string якщо_нчого_нема
		{
			get
			{
				return "якщо нічого немає";
			}
		}

		public static string пример_текста_пример_текста_приме
		{
			get
			{
				// The text spans two lines joined by a CRLF break.
				return "Пример текста Пример текста Пример текста Пример текста Пример текста Пример текста Пример текста Пример текста Пример текста.\r\n" +
					"Пример текста Пример текста Пример текста Пример текста.";
			}
		}

		public static string language_Русский
		{
			get
			{
				return "language_Русский";
			}
		}

		/// <summary>
		/// Differs from language_Русский only by the lowercase р in both name and value; C#
		/// identifiers are case-sensitive, so both can coexist.
		/// </summary>
		public static string language_русский
		{
			get
			{
				return "language_русский";
			}
		}
	}
}

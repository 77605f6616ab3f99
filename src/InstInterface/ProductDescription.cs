using System;
using System.Drawing;

namespace InstInterface
{
	/// <summary>
	/// Marked Serializable, so every property type, including Icon, takes part when the object is
	/// serialized.
	/// </summary>
	[Serializable]
	public class ProductDescription
	{
		public string Manufacturer { get; set; }

		/// <summary>
		/// Имя отображаемое.
		/// </summary>
		public string Name { get; set; }

		public string TypeID { get; set; }

		public Image Icon { get; set; }
		
		public string UninstallIconName { get; set; }

		public string Version { get; set; }

		public DateTime BuildDate { get; set; }

		public string BuildId { get; set; }

		public ProductTypeEnum ProductType { get; set; }

		public bool IsOnline { get; set; }

		public string Locale { get; set; }

		// ссылка на службу поддежки
		public string HelpLink { get; set; }

		// URL на сайт продукта	
		public string URLInfoAbout { get; set; }

		// URL для обновлений
		public string URLUpdateInfo { get; set; }

		public string InstallDir { get; set; }

		// имя раздела в реестре, куда устанавливается данный продукт
		public string RegistryPath { get; set; }

		public bool OldInstallStyle { get; set; }

		public long ProductSize { get; set; }
		
		public override string ToString()
		{
			// A null Locale is shown as "not defined". With Name "X", no Locale and Version "1.0",
			// the result is "X (locale=not defined v1.0)".
			return string.Format("{0} (locale={1} v{2})", Name, Locale ?? "not defined", Version);
		}

	}
}

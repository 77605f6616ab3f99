namespace InstInterface
{
	/// <summary>
	/// A licence links a component's logical name, its product description and the raw key bytes.
	/// </summary>
	public interface ILicense
	{
		#region Свойства

		/// <summary>
		/// Логическое имя компонента
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Лицензируемый компонент
		/// </summary>
		ProductDescription Product { get; set; }

		/// <summary>
		/// Содержание лиценизонного ключа
		/// </summary>
		byte[] Content { get; set; }

		#endregion
	}

	public class License : ILicense
	{
		#region ILicense Members

		public string Name { get; set; }
		
		public ProductDescription Product { get; set; }

		public byte[] Content { get; set; }

		#endregion
	}
}

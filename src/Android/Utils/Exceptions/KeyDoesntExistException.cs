using System;

namespace Android.Utils.Exceptions
{
	// Исключение, если не найден ключ
	internal class KeyDoesntExistException : Exception
	{
		// Конструктор класса. Привязывается к Exception
		public KeyDoesntExistException()
		{
		}
	}
}

using System;

namespace Android.Utils.Exceptions
{
	// Исключение, если найдена неверная пара ключ/значение
	internal class InvalidInputException : Exception
	{
		// Конструктор класса. Привязывается к Exception
		public InvalidInputException()
		{
		}
	}
}

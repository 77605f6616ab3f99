using System;

namespace Android.Utils.Exceptions
{
	// Исключение, если не найден параметр (имя параметра/значение) в заданном ключе
	internal class ValueDoesntExistException : Exception
	{
		// Конструктор класса. Привязывается к Exception
		public ValueDoesntExistException()
		{
		}
	}
}

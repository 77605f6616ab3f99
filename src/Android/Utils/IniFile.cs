using System;
using System.Collections;
using System.IO;
using Android.Utils.Exceptions;

namespace Android.Utils
{
	// Определяем класс IniFile
	public class IniFile
	{
		// Двумерный Hashtable для хранения данных ключ/значение
		// Внешний Hashtable - это список ключей, каждый из которых содержит Hashtable с переменными и значениями
		private readonly Hashtable keyPairs;

		// Глобальные переменные, их значения привязаны к ключам
		private readonly Hashtable globals;

		// Конструктор класса без параметров, создает пустой объект
		public IniFile()
		{
			// Both tables use the default Hashtable comparer, so section and value names are
			// case-sensitive.
			keyPairs = new Hashtable();
			globals = new Hashtable();
        }
		// Конструктор класса с параметром path, создается объект и параметры загружаются из файла
		public IniFile(string path)
		{
			// Создаем новый ассоциативны массив для ключей
			keyPairs = new Hashtable();
			globals = new Hashtable();

			// Throws InvalidInputException on any line that is not blank, a comment, a section
			// header or a pair with '='.
			loadData(path);
		}

		// Метод GetValue(), для чтения данных из массива,  параметры - ключ и имя параметра
		public string GetValue(string key, string valueName)
		{
			// Предполагаем что ключа в keyPairs нет
			Hashtable vars = null;

			// проверяем есть ли заданный ключ
			if (!keyPairs.ContainsKey(key))
				throw new KeyDoesntExistException();
			
			// получаем ассоц. массив заданного ключа
			vars = (Hashtable) keyPairs[key];
			

			// если заданное имя параметра есть в индексируемом ассоц. массиве для ключа, возвращаем значение
			if (vars.ContainsKey(valueName))
				return (string) vars[valueName];
			
			// иначе выбрасываем исключение
			throw new ValueDoesntExistException();
		}

		// Метод GetValue(), для чтения глобального параметра, параметры - имя глобального параметра
		public string GetValue(string valueName)
		{
			// если заданное имя параметра есть в ассоц. массиве globals, возвращаем значение
			if (globals.ContainsKey(valueName))
				return (string) globals[valueName];

			// если не нашли, выбрасываем исключение
			throw new ValueDoesntExistException();
		}

		// Метод KeyExists()
		// Получить существует ли ключ в keyPairs
		public bool KeyExists(string keyName)
		{
			// Hashtable.Contains is the same as ContainsKey here; a null name throws
			// ArgumentNullException.
			return (keyPairs.Contains(keyName));
		}

		// Метод ValueExists()
		// Получить существует ли заданный параметр с заданным keyName
		public bool ValueExists(string keyName, string valueName)
		{
			// получаем ассоц. массив для данного ключа
			Hashtable section = (Hashtable) keyPairs[keyName];

			// The indexer returns null for an absent section, so null means the section is
			// missing.
			if (section == null)
			{
				throw new KeyDoesntExistException();
			}

			// проверяем есть ли заданный параметр в данном массиве
			return (section.Contains(valueName));
		}

		// Метод ValueExists()
		// Получить существует ли заданный глобальный параметр
		public bool ValueExists(string valueName)
		{
			// проверяем есть ли заданный глобальный параметр
			return (globals.Contains(valueName));
		}
		// Метод SetValue()
		// Установить значение заданного параметра
		public void SetValue(string key, string valueName, string value)
		{
			// A section must already exist through AddKey or loading; this method never creates
			// one.
			Hashtable section = (Hashtable) keyPairs[key];

			if (section != null)
			{
				section[valueName] = value;
			}
			else
			{
				throw new KeyDoesntExistException();
			}
		}

		// Метод SetValue()
		// Установить значение заданного глобального параметра
		public void SetValue(string valueName, string value)
		{
			// устанавливаем заданное значение для заданного глобального параметра
			globals[valueName] = value;
		}

		// Добавить ключ
		public void AddKey(string newKey)
		{
			Hashtable section = new Hashtable();

			// Replaces an existing section with an empty one, dropping its values, which is why
			// loadData checks ContainsKey before calling this.
			keyPairs[newKey] = section;
		}

		// Сохранить данные в INI-файле
		public void Save(string path)
		{
			// создаем StreamWriter для записи в файл, привязанный к пути path
			StreamWriter sw = new StreamWriter(path);

			// создаем перечислитель для ассоц. массива глобальных параметров
			IDictionaryEnumerator get = globals.GetEnumerator();

			// Globals are written before any header so that a reload puts them back into globals.
			// Hashtable order is not insertion order, and comments are not written.
			while (get.MoveNext())
			{
				sw.WriteLine("{0} = {1}", get.Key, get.Value);
			}

			// создаем перечислитель для ключей
			IDictionaryEnumerator enumerate = keyPairs.GetEnumerator();

			while (enumerate.MoveNext())
			{
				sw.WriteLine("[{0}]", enumerate.Key);

				// Получаем данные ассоц. массива для текущего ключа
				Hashtable section = (Hashtable) enumerate.Value;

				// Запускаем перечислитель на новое перечисление
				IDictionaryEnumerator enumData = section.GetEnumerator();

				while (enumData.MoveNext())
				{
					sw.WriteLine("{0} = {1}", enumData.Key, enumData.Value);
				}
			}
			// Закрываем StreamWriter
			sw.Close();
		}

		// Метод для чтения из файла, загрузки данных в ассоц. массив
		private void loadData(string path)
		{
			// Создаем новый StreamReader
			StreamReader sr = new StreamReader(path);

			// Переменная для хранения очередной считанной строки
			string line, sectionName, valueName, value;

			// Ассоц. массив текущего раздела
			Hashtable currentSection = null;

			// Индекс на символ равно, разделитель в файле
			int currentPos, endPos, commentPos;

			// Pairs before the first header go to globals. Once a header is seen, every later pair
			// goes to the latest section, because currentSection is never reset.
			while ((line = sr.ReadLine()) != null)
			{
				// Индекс на текущий символ в строке, равен 0
				currentPos = 0;

				// Пропускаем пробелы в начале строки
				while (line.Length > currentPos && char.IsWhiteSpace(line, currentPos))
				{
					// Leading whitespace is skipped so that indented pairs, headers and ';'
					// comments are still recognised.
					currentPos++;
				}

				// пропускаем пустые строки и комментарии
				if (line.Length <= currentPos || line[currentPos] == ';')
					continue;

				// Если установленный символ равен [
				if (line[currentPos] == '[')
				{
					// The name runs to the first ']' and is trimmed, so "[ a ]" gives "a".
					endPos = line.IndexOf(']', currentPos);

					// выбрасываем исключение, если не найден разделитель
					if (endPos == -1)
						throw new InvalidInputException();

					// Получаем раздел, убираем все пробелы по краям
					sectionName = line.Substring(currentPos + 1, endPos - currentPos - 1).Trim();

					// если раздела еще нет в keyPairs, то создаем новый
					if (!keyPairs.ContainsKey(sectionName))
					{
						// A repeated header reopens the same section. Its pairs merge in, and a
						// repeated name overwrites the earlier value.
						AddKey(sectionName);
					}

					currentSection = (Hashtable) keyPairs[sectionName];

					// после ] допускаются только пробелы и комментарий
					do
					{
						// The do-while first steps past ']' and then skips whitespace.
						endPos++;
					}
					while (line.Length > endPos && char.IsWhiteSpace(line, endPos));

					// Only a ';' comment may follow the header, so "[a] ; x" is accepted and "[a]
					// b" throws.
					if (line.Length > endPos && line[endPos] != ';')
						throw new InvalidInputException();

					// переходим на новую строку и продолжаем работу цикла
					continue;
				}

				// Если строка не является разделом, то находим индекс равно
				endPos = line.IndexOf('=', currentPos);

				// если его нет, выбросить исключение
				if (endPos == -1)
					throw new InvalidInputException();

				// получаем строку от текущей позиции и до символа равно, убираем все пробелы по краям
				valueName = line.Substring(currentPos, endPos - currentPos).Trim();

				// ищем начало комментария после символа равно
				commentPos = line.IndexOf(';', endPos + 1);

				// получаем значение после символа равно до комментария или конца строки, убираем все пробелы по краям
				if (commentPos == -1)
					value = line.Substring(endPos + 1).Trim();
				else
					value = line.Substring(endPos + 1, commentPos - (endPos + 1)).Trim();

				// Если данные относятся к разделам
				if (currentSection != null)
				{
					// добавляем данные в Hashtable раздела
					currentSection[valueName] = value;
				}
				else
				{
					// добавляем данные в глобальный Hashtable
					globals[valueName] = value;
				}
			}

			sr.Close();
		}
	}
}

using System;
using Xml = System.Xml;
using Oem = Android.Sdk.BSTweak.Constants.Oem;
using NLog;

namespace Android.Sdk.BSTweak
{
    /// <summary>
    /// Every method reloads the file on each call, and any error is only logged at Debug level.
    /// </summary>
    public class BsXml
    {
        protected static readonly Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// oem-параметр, который считается включённым, даже если его нет в файле
        /// </summary>
        private const string AlwaysEnabledOem = "";

        /// <summary>
        /// Чтение oem-параметра XML файла Android Эмулятора BlueStacks
        /// </summary>
        /// <param name="name">Параметр BlueStacks согласно Constants.Oem</param>
        public static bool ReadOem(string name)
        {
            // Stays false on any error, such as an unreadable file or text other than
            // "true"/"false" (any case). A load error also gives false for the always-enabled
            // setting.
            bool enabled = false;

            try
            {
                // Загружаем контент XML-файла
                var xmlDoc = new Xml.XmlDocument(); xmlDoc.Load(Oem.PathToOemCfg);
                // Ищем нужный нам oem-параметр
                var oem = (Xml.XmlElement)xmlDoc.GetElementsByTagName(name.ToString())[0];
                // Если нашли - возвращаем его значение
                if (oem != null) { enabled = Convert.ToBoolean(oem.InnerText); }
                else if (name == AlwaysEnabledOem) { enabled = true; }
            }

            catch (Exception ex)
            {
                _log.Debug(ex, "Ошибочка в ReadOem");
            }
            return enabled;
        }

        /// <summary>
        /// Проверка наличия oem-параметра в XML файле Android Эмулятора BlueStacks
        /// </summary>
        /// <param name="name">Параметр BlueStacks согласно Constants.Oem</param>
        public static bool CheckOem(string name)
        {
            bool found = false;

            try 
            { 
                var xmlDoc = new Xml.XmlDocument(); xmlDoc.Load(Oem.PathToOemCfg);
                // Takes the first element with this name at any depth. The indexer gives null when
                // there is none.
                var oem = (Xml.XmlElement)xmlDoc.GetElementsByTagName(name.ToString())[0];
                // This reports presence only, so a setting stored as false still returns true.
                found = oem != null;
                // Если не нашли особый oem-параметр - считаем, что он есть
                if (oem == null && name == AlwaysEnabledOem) { found = true; }
            }

            catch (Exception ex)
            {
                _log.Debug(ex, "Ошибочка в CheckOem");
            }

            return found;
        }

        /// <summary>
        /// Запись oem-параметра
        /// </summary>
        /// <param name="name">Параметр BlueStacks согласно Constants.Oem</param>
        /// <param name="value">Сигнал включения: true - да, false - нет</param>
        public static void WriteOem(string name, bool value)
        {
            try
            {
                var xmlDoc = new Xml.XmlDocument(); xmlDoc.Load(Oem.PathToOemCfg);
                // Находим нужный нам  oem-параметр
                var oem = (Xml.XmlElement)xmlDoc.GetElementsByTagName(name.ToString())[0];
                // Если параметр нашелся - вписываем нужное значение
                if (oem != null)
                { oem.InnerText = value.ToString().ToLower(); }

                // Если такого параметра не было, то создаем и сразу же вписываем нужное значение
                else
                {
                    var newOem = xmlDoc.CreateNode(Xml.XmlNodeType.Element, name, string.Empty);
                    // The new setting goes directly under the root element. A file without a root
                    // throws, and the file is then not saved.
                    xmlDoc.DocumentElement.AppendChild(newOem);
                    // bool.ToString gives "True"/"False", so lower case is written. Reading
                    // accepts either.
                    newOem.InnerText = value.ToString().ToLower();
                }
                // Сохраняем
                xmlDoc.Save(Oem.PathToOemCfg);
            }

            catch (Exception ex)
            {
                _log.Debug(ex, "Ошибочка в WriteOem");
            }          
        }

    }
}

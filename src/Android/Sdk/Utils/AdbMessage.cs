using System;

namespace Android.Sdk.Utils
{
    /// <summary>
    /// Объект отправляемых сообщений для проведения их в переключателе
    /// </summary>
    public class AdbMessage
    {
        /// <summary>
        /// Внутренний идентификатор сообщения
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Действие на выполнение
        /// </summary>
        public Func<object> Action { get; set; }
        /// <summary>
        /// Название сообщения для логирования
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Устройство, для которого предназначено сообщение
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Создать сообщение
        /// </summary>
        /// <param name="id">внурненний идентификатор сообщения</param>
        /// <param name="action">действие на выполнение</param>
        /// <param name="name">название для дебага</param>
        /// <param name="device">устройство, для которого предназначено сообщение</param>
        public AdbMessage(int id, Func<object> action, string name = null, string device = null)
        {
            // The id is stored as given, with no check for duplicates or range. The action is not
            // checked for null.
            Id = id; Action = action; Name = name;
            DeviceName = device;
        }
        /// <summary>
        /// Создать сообщение
        /// </summary>
        /// <param name="action">действие на выполнение</param>
        /// <param name="name">название для дебага</param>
        /// <param name="device">устройство, для которого предназначено сообщение</param>
        public AdbMessage(Func<object> action, string name = null, string device = null)
        {
            // Messages made without an id get -1, so an id of -1 means none was supplied. Name and
            // device stay null when omitted.
            Id = -1; Action = action; Name = name;
            DeviceName = device;
        }

    }
}

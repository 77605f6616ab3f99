using System.Threading;

namespace Android.Sdk.Utils
{
    /// <summary>
    /// Ответ на сообщени о выполнении
    /// </summary>
    public class AdbAnswer
    {
        /// <summary>
        /// Внутренний идентификатор сообщения
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// Ответ на действие
        /// </summary>
        public object Result { get; set; }
        /// <summary>
        /// Событие, вызывающее ответ обратно
        /// </summary>
        public AutoResetEvent Event { get; private set; }

        /// <summary>
        /// Ответ на сообщение с данным идентификатором, ещё не полученный
        /// </summary>
        public AdbAnswer(int id)
        {
            Id = id;
            Event = new AutoResetEvent(false);
        }

        /// <summary>
        /// Вернуть ответ на действие
        /// </summary>
        /// <param name="value">значение на вернуть</param>
        public void SetResult(object value)
        {
            // The result is stored before the event is signalled, so a thread woken by Event reads
            // the value set here.
            Result = value;
            Event.Set();
        }
    }

}

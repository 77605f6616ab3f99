using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace CyneRex.Platform.Browser.API.Model.Tab
{
    [DataContract]
    public class TabBeforeClickEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Идентификатор страницы
        /// </summary>
        [DataMember]
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Место на экране, в которое предположительно двигается мышка
        /// </summary>
        [DataMember]
        public Point ClickPoint
        {
            get;
            private set;
        }

        /// <summary>
        /// Продолжительность отображения окна в миллисекундах
        /// </summary>
        [DataMember]
        public int ShowTime
        {
            get;
            set;
        }

        /// <summary>
        /// Признак клика
        /// </summary>
        [DataMember]
        public bool IsClick
        {
            get;
            private set;
        }

        /// <summary>
        /// Признак касания
        /// </summary>
        [DataMember]
        public bool IsTouch
        {
            get;
            private set;
        }

        #endregion
        
        #region Ctors
        
        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="id">Id страницы применительно к HtmlHost'у</param>
        /// <param name="clickPoint">Точка клика</param>
        public TabBeforeClickEventArgs(int id, Point clickPoint, bool click, bool touch)
		{
			Id = id;
			ClickPoint = clickPoint;
			IsClick = click;
			IsTouch = touch;

			// ShowTime defaults to 2000 ms. It is the only property a handler can change.
			ShowTime = 2000;
		}

        #endregion
    }
}

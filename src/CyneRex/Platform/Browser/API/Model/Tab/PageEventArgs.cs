/*
 * Carries a page notification made of an id, a loading status, an event type and an optional url.
 * One constructor takes the status directly and sets the event type to None. The other takes an
 * event type and derives the status from it, and PageLoading reduces the status to a single busy
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace CyneRex.Platform.Browser.API.Model.Tab
{
    /// <summary>
    /// DataContract serialization can set the private setters of the DataMember properties, so
    /// these values survive a serialization round trip.
    /// </summary>
    [DataContract]
    [Serializable]
    public class PageEventArgs : EventArgs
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
        /// Состояние страницы
        /// </summary>
        [DataMember]
        public PageLoadingStatus Status
        {
            get;
            private set;
        }

        /// <summary>
        /// Тип изменения
        /// </summary>
        [DataMember]
        public PageEventType EventType
        {
            get;
            private set;
        }



        /// <summary>
        /// Url открытой страницы
        /// </summary>
        [DataMember]
        public string Url { get; set; }
        
        #endregion

        /// <summary>
        /// True for every status except Ready and Error, e.g. Wait, Busy or Interactive.
        /// </summary>
        public bool PageLoading {get {return Status!=PageLoadingStatus.Ready && Status!=PageLoadingStatus.Error;}}
        
        #region Ctors

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="id">Id страницы применительно к HtmlHost'у</param>
        /// <param name="status">Статус страницы <see cref="CyneRex.Platform.Browser.API.Model.Tab.PageLoadingStatus"/></param>
        public PageEventArgs(int id, PageLoadingStatus status)
            : base()
        {
            Id = id;
            Status = status;
            // Here the status is taken as given. Note that the other constructor maps None to
            // Error, so the two paths can pair None with different statuses.
            EventType = PageEventType.None;
            Url = null;
        }

        /// <summary>
        /// Создание нового экземпляра класса.
        /// </summary>
        /// <param name="id">Id страницы применительно к HtmlHost'у</param>
        /// <param name="eventType">Тип события страницы <see cref="CyneRex.Platform.Browser.API.Model.Tab.PageEventType"/></param>
        public PageEventArgs(int id, PageEventType eventType)
            : base()
        {
            Id = id;
            EventType = eventType;
            // The mapping is as follows: every kind of navigating becomes Busy; PreComplete and
            // the Ajax, Additional and Flash completes become Wait; Complete becomes Ready;
            // Interactive stays Interactive; and None becomes Error.
            switch (eventType)
            {
                case PageEventType.None:
                    Status = PageLoadingStatus.Error;
                    break;
                case PageEventType.Complete:
                    Status = PageLoadingStatus.Ready;
                    break;
                case PageEventType.PreComplete:
                    Status = PageLoadingStatus.Wait;
                    break;
                case PageEventType.Interactive:
                    Status = PageLoadingStatus.Interactive;
                    break;
                case PageEventType.Navigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                case PageEventType.AjaxNavigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                case PageEventType.AjaxComplete:
                    Status = PageLoadingStatus.Wait;
                    break;
                case PageEventType.AdditionalNavigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                case PageEventType.AdditionalComplete:
                    Status = PageLoadingStatus.Wait;
                    break;
                case PageEventType.FlashNavigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                case PageEventType.FlashComplete:
                    Status = PageLoadingStatus.Wait;
                    break;
                case PageEventType.PseudoNavigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                case PageEventType.FrameNavigating:
                    Status = PageLoadingStatus.Busy;
                    break;
                default:
                    // A value outside the listed members, such as a cast integer, throws here. A
                    // new PageEventType member needs its own case.
                    throw new ArgumentOutOfRangeException("eventType", eventType, null);
            }
            // The url is never set by a constructor, so callers assign it through the public
            // setter.
            Url = null;
        }

        #endregion
    }
}

using System;

namespace CyneRex.Platform.Browser.API.Model.Tab
{
    /// <summary>
    /// Состояние от загрузки страницы.
    /// </summary>
    [Serializable]
    public enum PageEventType
    {
        /// <summary>
        /// None is the default value, 0, of a new field of this type. Being Serializable, the type
        /// keeps its ordinal values stable only while the order is unchanged.
        /// </summary>
        None,

        /// <summary>
        /// Готова.
        /// </summary>      
        Complete,
        /// <summary>
        /// PreComplete sits between Complete and Interactive, so values cannot be compared as
        /// stages of a load by their order.
        /// </summary>
        PreComplete,
        /// <summary>
        /// Готова при ajax-запросе.
        /// </summary>
        Interactive,
        /// <summary>
        /// В процессе.
        /// </summary>
        Navigating,
        AjaxNavigating,
        AjaxComplete,
        AdditionalNavigating,
        AdditionalComplete,
        FlashNavigating,
        FlashComplete,
        PseudoNavigating,
        FrameNavigating,
    }

    /// <summary>
    /// Общий статус проекта
    /// </summary>
    [Serializable]
    public enum PageLoadingStatus
    {
        /// <summary>
        /// Готов к выполнению. Текущий урл и все входящие в него элементы загружены.
        /// </summary>
        Ready,

        /// <summary>
        /// Ждет одного из ожидаемых событий.
        /// </summary>
        Wait,

        /// <summary>
        /// Interactive is 2, which places it between Wait and Busy. Appending new statuses after
        /// Error keeps the existing numbers.
        /// </summary>
        Interactive,

        /// <summary>
        /// Идет процесс навигации.
        /// </summary>
        Busy,

        /// <summary>
        /// Ошибка.
        /// </summary>
        Error
    }
}

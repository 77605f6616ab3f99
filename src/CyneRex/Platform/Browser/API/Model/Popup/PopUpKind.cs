namespace CyneRex.Platform.Browser.API.Model.Popup
{
    /// <summary>
    /// Определяет тип диалогового окна
    /// </summary>
    public enum PopUpKind
    {
        /// <summary>
        /// Отсутствует.
        /// </summary>
        None,
        /// <summary>
        /// Не определен.
        /// </summary>
        UnKnown,
        /// <summary>
        /// Окно сообщения.
        /// </summary>
        Alert,

        /// <summary>
        /// Values are positional. None is 0 and means no dialog, while UnKnown is 1 and means a
        /// dialog of unrecognised kind. The two are not interchangeable.
        /// </summary>
        NonBlockingAlert,

        /// <summary>
        /// Окно подтверждения.
        /// </summary>
        Confirm,
        /// <summary>
        /// A new kind must be appended at the end, because inserting one here renumbers every kind
        /// that follows.
        /// </summary>
        ConfirmEx,
        /// <summary>
        /// Окно Prompt.
        /// </summary>
        Prompt,
        /// <summary>
        /// Окно Login.
        /// </summary>
        Login,
        /// <summary>
        /// Окно Password.
        /// </summary>
        Password,
        /// <summary>
        /// Окно сохранения файла (в настоящее время тип не реализован).
        /// </summary>
        FileDownload,
        FileUpload,
        Select,
        /// <summary>
        /// Ошибка при переходе по ссылке в связи с тем, что последняя была получена через Post-запрос.
        /// </summary>
        ResendPost,
        /// <summary>
        /// Окно по запросу сертификата(в настоящее время тип не реализован).
        /// </summary>
        Certificates,
        /// <summary>
        /// The last three kinds have no description here. Their meaning comes only from their
        /// names.
        /// </summary>
        Printer,
        Geolocation,
        Notification
    }
}

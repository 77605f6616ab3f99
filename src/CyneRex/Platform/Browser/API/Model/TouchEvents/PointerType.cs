namespace CyneRex.Platform.Browser.API.Model.TouchEvents
{
    /// <summary>
    /// Тип указателя, создающий событие
    /// </summary>
    public enum PointerType
    {
        /// <summary>
        /// Touch is 0 and is therefore the default value. Unknown sits last, as 4, rather than
        /// first.
        /// </summary>
        Touch,

        Mouse,

        Pen,

        Eraser,

        Unknown,
    }
}

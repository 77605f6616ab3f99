namespace Android.Enum
{
    /// <summary>
    /// Names the gesture carried by AndroidTouchEventArgs.
    /// </summary>
    public enum TouchType
    {
        Touch,

        LongTouch,

        Swipe,

        LongTouchAndSwipe,

        KeyDowns,

        Zoom
    }

    public enum ClickDistributionType
    {
        /// <summary>
        /// click only to one point
        /// </summary>
        Normal,

        /// <summary>
        /// clicks to random point in element bounds
        /// </summary>
        Random
    }
}

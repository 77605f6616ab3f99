namespace CyneRex.Platform.Browser.API.Model.TouchEvents
{
    /// <summary>
    /// Направление свайпа
    /// </summary>
    public enum SwipeDirection
    {
        /// <summary>
        /// The values run Top 0, Down 1, Left 2, Right 3. Top is the default of an unset field.
        /// </summary>
        Top,

        Down,

        Left,

        Right
    }
}

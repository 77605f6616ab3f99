using System;

namespace CyneRex.Platform.Browser.API.Model.Tab
{
    /// <summary>
    /// Позиция курсора
    /// </summary>
    [Serializable]
    public struct MousePosEventArgs
    {
        /// <summary>
        /// Позиция курсора по оси X
        /// </summary>
        public int X;

        /// <summary>
        /// Позиция курсора по оси Y
        /// </summary>
        public int Y;
    }
}

using System;

namespace CyneRex.Platform.Browser.API.Model.TouchEvents
{
    /// <summary>
    /// Модификаторы
    /// </summary>
    [Flags]
    public enum EventFlags : uint
    {
        /// <summary>
        /// Each flag is a separate bit of a uint, so flags combine with bitwise OR. For example,
        /// ShiftDown | ControlDown is 2 + 4 = 6.
        /// </summary>
        None            = 0,

        CapsLockOn      = 1 << 0,

        ShiftDown       = 1 << 1,

        ControlDown     = 1 << 2,

        AltDown         = 1 << 3,

        LeftMouseButton     = 1 << 4,

        MiddleMouseButton   = 1 << 5,

        RightMouseButton    = 1 << 6,

        CommandDown         = 1 << 7,

        NumLockOn           = 1 << 8,

        IsKeyPad            = 1 << 9,

        /// <summary>
        /// IsLeft is 1024 and IsRight is 2048. New flags must take unused bits, starting at 1
        /// &lt;&lt; 12.
        /// </summary>
        IsLeft              = 1 << 10,

        IsRight             = 1 << 11
    }
}

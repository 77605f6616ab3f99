/*
 * Names three mouse button actions as int-backed values: press, release and click.
 */
namespace CyneRex.Emulation
{
    public enum MouseButtonEvent : int
    {
        Down = 0,
        Up = 1,
        Click = 2,
    }
}

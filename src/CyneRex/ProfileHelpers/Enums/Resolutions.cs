/*
 * Ten named screen-size presets, numbered 0 to 9, with no dimensions attached.
 */
namespace CyneRex.ProfileHelpers.Enums
{
    public enum Resolutions
    {
        FullHd,
        HdReady,
        SXGA,
        WVGA,
        IPad,
        Iphone,
        Tablet,
        Android,
        QVGA,
        WXGA
    }

}

namespace NortaRia.Interface
{
    /// <summary>
    /// An element of the device's user interface, as AndroidUiItemsChangedEventArgs lists them.
    /// </summary>
    public interface IElement
    {
    }

    /// <summary>
    /// An element that IAppiumDriver finds on the device screen.
    /// </summary>
    public interface IAndroidElement
    {
    }

    /// <summary>
    /// Pointer input of an emulator; each call reports whether the event was delivered.
    /// </summary>
    public interface IEmulatorMouse
    {
        bool MouseDown(int x, int y);
        bool MouseMove(int x, int y);
        bool MouseUp(int x, int y);
    }
}

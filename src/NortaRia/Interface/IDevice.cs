namespace NortaRia.Interface
{
    /// <summary>
    /// An Android device reached through adb; AddressPort names it, as "address:port".
    /// </summary>
    public interface IDevice
    {
        string AddressPort { get; }
    }
}

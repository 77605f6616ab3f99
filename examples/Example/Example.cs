using System;
using System.IO;
using Android.Utils;
using CyneRex.Diagnostic.Tracing.Perfetto;
using CyneRex.InterfacesLibrary.ProxyTrafficInfo;
using CyneRex.Platform.Browser.API.Model.Proxy;

// Calls a few of the library's jobs on input of its own and prints what they return.
internal static class Example
{
    private static void Main()
    {
        const string proxy = "socks5://User:Secret@Proxy.Example:1080";
        ProxyHelper.ParseProxyString(proxy, out string type, out string ip, out int port, out string login, out _, out bool auth);
        Console.WriteLine($"proxy: type={type} host={ip} port={port} login={login} auth={auth}");
        Console.WriteLine($"without credentials: {ProxyHelper.GetProxyWithoutCredentials(proxy)}");
        Console.WriteLine($"normalized key: {ProxyKeyNormalizer.NormalizeKey("http://User:Secret@Proxy.Example:80")}");

        var records = LogLineReader.Read(new[]
        {
            "2026-04-16 11:42:03.263|Info|T1|Core|started",
            "  with a second line",
            "2026-04-16 11:42:04.001|Warn|T7|Net|slow reply",
        }, 1234, TimeSpan.FromHours(3));
        foreach (var record in records)
        {
            Console.WriteLine($"log: {record.TimestampUtc:yyyy-MM-dd HH:mm:ss.fff}Z {record.Level} T{record.ThreadId} {record.Logger}: {record.Message.Replace("\n", " / ")}");
        }

        var path = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N") + ".ini");
        var ini = new IniFile();
        ini.AddKey("emulator");
        ini.SetValue("emulator", "name", "pixel");
        ini.Save(path);
        Console.WriteLine($"ini: emulator.name={new IniFile(path).GetValue("emulator", "name")}");
        File.Delete(path);
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Android;
using Android.Sdk;
using Android.Sdk.Emulators.Memu;
using Android.Sdk.Utils;
using Android.Utils;
using CyneRex.ProductsIntegration.Abstracts;
using CyneRex.ProductsIntegration.Commands;
using CyneRex.ProjectMaker.Debug;
using CyneRex.TaskCore.Common.Enums;
using Microsoft.Win32;
using NortaRia.Interface;
using Program.Tests.Installer;
using Xunit;

namespace Program.Tests.Android
{
    public class IniFileTests
    {
        [Fact]
        public void WritesAndReadsBackGlobalsAndSections()
        {
            using (var temp = new TempFolder())
            {
                var ini = new IniFile();
                ini.SetValue("top", "1");
                ini.AddKey("main");
                ini.SetValue("main", "name", "value");
                ini.Save(temp.File("a.ini"));

                var read = new IniFile(temp.File("a.ini"));
                Assert.Equal("1", read.GetValue("top"));
                Assert.Equal("value", read.GetValue("main", "name"));
                Assert.True(read.KeyExists("main"));
                Assert.True(read.ValueExists("main", "name"));
                Assert.False(read.ValueExists("other"));
            }
        }

        [Fact]
        public void ParsesCommentsIndentsAndRepeatedSections()
        {
            using (var temp = new TempFolder())
            {
                var ini = new IniFile(temp.File("b.ini", "g = 0 ; note\n; comment\n  [ s ] ; c\n a = 1\n[t]\nb=2\n[s]\na = 3\nc = 4\n"));
                Assert.Equal("0", ini.GetValue("g"));
                Assert.Equal("3", ini.GetValue("s", "a"));
                Assert.Equal("4", ini.GetValue("s", "c"));
                Assert.Equal("2", ini.GetValue("t", "b"));
            }
        }

        [Fact]
        public void MissingKeysValuesAndBadLinesThrow()
        {
            using (var temp = new TempFolder())
            {
                var ini = new IniFile();
                ini.AddKey("s");
                Assert.Equal("KeyDoesntExistException", Assert.ThrowsAny<Exception>(() => ini.GetValue("x", "v")).GetType().Name);
                Assert.Equal("ValueDoesntExistException", Assert.ThrowsAny<Exception>(() => ini.GetValue("s", "v")).GetType().Name);
                Assert.Equal("ValueDoesntExistException", Assert.ThrowsAny<Exception>(() => ini.GetValue("v")).GetType().Name);
                Assert.Equal("KeyDoesntExistException", Assert.ThrowsAny<Exception>(() => ini.SetValue("x", "v", "1")).GetType().Name);
                Assert.Equal("KeyDoesntExistException", Assert.ThrowsAny<Exception>(() => ini.ValueExists("x", "v")).GetType().Name);
                var lines = new[] { "no equals sign", "[open", "[s] trailing" };
                for (var i = 0; i < lines.Length; i++)
                {
                    var path = temp.File("bad" + i + ".ini", lines[i]);
                    Assert.Equal("InvalidInputException", Assert.ThrowsAny<Exception>(() => new IniFile(path)).GetType().Name);
                }
            }
        }
    }

    public class SettingsTests
    {
        [Fact]
        public void AvdPathsLieUnderTheStartupFolder()
        {
            var settings = AvdSettings.Instance;
            Assert.Equal(Application.StartupPath + @"\tools\android-avd\", settings.AvdDirectory);
            Assert.Equal(Application.StartupPath + @"\system-images\", settings.ImgDirectory);
            Assert.Equal("zenvalor_android", settings.DefaultAvdName);
            Assert.False(settings.AvdFilesExistByArchitecture());
        }

        [Fact]
        public void AvdFilesExistWhenTheImageAndPackageFilesOfTheArchitectureAreThere()
        {
            var settings = AvdSettings.Instance;
            var files = new[] { @"android-x86\system.img", @"android-x86\package.xml", @"android-arm\system.img", @"android-arm\package.xml" };
            Func<int, string> path = i => settings.ImgDirectory + files[i];
            Action<int, int> create = (from, to) =>
            {
                for (var i = from; i < to; i++)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path(i)));
                    File.WriteAllText(path(i), "");
                }
            };
            try
            {
                create(0, 2);
                Assert.True(settings.AvdFilesExist);
                Assert.True(settings.AvdFilesExistByArchitecture());
                File.Delete(path(1));
                Assert.False(settings.AvdFilesExist);
                Assert.False(settings.AvdFilesExistByArchitecture("x86"));
                create(2, 4);
                Assert.True(settings.AvdFilesExistByArchitecture("arm"));
                Assert.False(settings.AvdFilesExistByArchitecture("x86"));
                Assert.False(settings.AvdFilesExist);
            }
            finally
            {
                for (var i = 0; i < files.Length; i++)
                {
                    File.Delete(path(i));
                }
            }
        }

        [Fact]
        public void GenymotionPathComesFromTheUninstallEntryOrTheFallback()
        {
            const string entry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\GenymotionTest";
            Assert.Equal(@"C:\KOK", GenymotionSettings.Instance.InstallationPath);
            using (var key = Registry.CurrentUser.CreateSubKey(entry))
            {
                key.SetValue("Publisher", "Genymobile");
                key.SetValue("InstallLocation", @"D:\Genymotion");
            }
            try
            {
                Assert.Equal(@"D:\Genymotion", GenymotionSettings.Instance.InstallationPath);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(entry);
            }
        }

        [Fact]
        public void SetDefaultRedirectsOutputWithoutTheShell()
        {
            var start = new ProcessStartInfo();
            start.SetDefault();
            Assert.Equal((false, true, true, true, false, ProcessWindowStyle.Hidden), (start.UseShellExecute, start.RedirectStandardOutput, start.RedirectStandardError, start.CreateNoWindow, start.RedirectStandardInput, start.WindowStyle));
        }
    }

    public class DeviceQueueTests
    {
        private class Device : IDevice
        {
            public string AddressPort { get; set; }
        }

        [Fact]
        public void RequestsRunOnTheDevicesOwnThreadInOrder()
        {
            var queue = new DeviceAdbThread();
            var device = new Device { AddressPort = "127.0.0.1:5555" };
            var caller = Thread.CurrentThread.ManagedThreadId;
            int worker = caller;
            var name = queue.Request<string>(device, new AdbMessage(() => { worker = Thread.CurrentThread.ManagedThreadId; return "ok"; }, "first"));
            Assert.Equal("ok", name);
            Assert.NotEqual(caller, worker);
            Assert.Equal(42, queue.Request<int>(device, new AdbMessage(() => 42)));
        }

        [Fact]
        public void AThrowingCommandAnswersWithItsExceptionAndANullDeviceWithNull()
        {
            var queue = new DeviceAdbThread();
            var error = queue.Request<Exception>(new Device { AddressPort = "dev:1" }, new AdbMessage(() => throw new InvalidOperationException("adb")));
            Assert.IsType<InvalidOperationException>(error);
            Assert.Null(queue.Request<object>(null, new AdbMessage(() => "never")));
        }

        [Fact]
        public void AnswerCarriesItsIdAndSignalsWhenSet()
        {
            var answer = new AdbAnswer(7);
            Assert.False(answer.Event.WaitOne(0));
            answer.SetResult("r");
            Assert.True(answer.Event.WaitOne(0));
            Assert.Equal((7, "r"), (answer.Id, answer.Result));
            Assert.Equal(-1, new AdbMessage(() => null).Id);
        }
    }

    public class EmulatorConsoleTests
    {
        private static (EmulatorConsole Console, Task<string> Received) Serve(params string[] reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var writer = new StreamWriter(stream) { NewLine = "\n", AutoFlush = true };
                    var reader = new StreamReader(stream);
                    writer.WriteLine("Android Console: type 'help' for a list of commands");
                    writer.WriteLine("> ");
                    var command = reader.ReadLine();
                    foreach (var line in reply)
                    {
                        writer.WriteLine(line);
                    }
                    listener.Stop();
                    // The console closes its connection once the reply is read.
                    stream.ReadTimeout = 5000;
                    return stream.Read(new byte[1], 0, 1) == 0 ? command : null;
                }
            });
            return (new EmulatorConsole { Port = ((IPEndPoint)listener.LocalEndpoint).Port }, received);
        }

        [Fact]
        public void SendsACommandAndReadsTheReplyUpToThePrompt()
        {
            var (console, received) = Serve("zenvalor_android", "", "> ");
            Assert.Equal("zenvalor_android", console.GetAvdName());
            Assert.Equal("avd name", received.Result);
        }

        [Fact]
        public void AnErrorReplyThrowsAndKillReportsOnlySuccess()
        {
            var (console, _) = Serve("KO: unknown command");
            Assert.Contains("KO: unknown command", Assert.Throws<Exception>(() => console.SendCommand("bad")).Message);

            var (killed, received) = Serve("> ");
            killed.Kill();
            Assert.True(killed.IsKilled);
            Assert.Equal("kill", received.Result);

            var (failing, _) = Serve("KO: no");
            failing.Kill();
            Assert.False(failing.IsKilled);
        }

        [Fact]
        public void GeoSendsLongitudeThenLatitudeWithADot()
        {
            var (console, received) = Serve("> ");
            console.Geo(30.123456f, 59.5f);
            Assert.Equal("geo fix 30.12346 59.5", received.Result);
        }
    }

    public class AdbReaderTests
    {
        [Fact]
        public async Task RepliesSplitOverSeveralReadsArriveWhole()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var command = new byte[16];
                    stream.Read(command, 0, command.Length);
                    foreach (var part in new[] { "OKAY", "00", "05he", "llo", "0000" })
                    {
                        stream.Write(System.Text.Encoding.ASCII.GetBytes(part), 0, part.Length);
                        stream.Flush();
                        Thread.Sleep(100);
                    }
                    listener.Stop();
                    return System.Text.Encoding.ASCII.GetString(command);
                }
            });
            using (var client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
            {
                var messages = new System.Collections.Generic.List<string>();
                var reader = new AdbReader(client);
                reader.MessageReceived += (_, message) => messages.Add(message);
                await reader.SendCommandAsync("host:devices");
                Assert.Equal(new[] { "hello", "" }, messages);
            }
            Assert.Equal("000Chost:devices", await server);
        }
    }

    public class IntegrationContractTests
    {
        [Fact]
        public void CommandsGoToJsonWithTheirTypeTags()
        {
            var id = new IntegrationProfileId { ProfileId = "p1", WorkspaceId = "w" };
            var start = JsonDocument.Parse(JsonSerializer.Serialize(new StartBrowserCommand(id, new StartBrowserOptions { DesktopName = "d" }, new StartBrowserMetadata { SupportedBrowserVersion = "120" }))).RootElement;
            Assert.Equal("StartBrowserCommand", start.GetProperty("$type").GetString());
            Assert.Equal("p1", start.GetProperty("ProfileId").GetProperty("ProfileId").GetString());
            Assert.Equal("d", start.GetProperty("Options").GetProperty("DesktopName").GetString());

            Assert.Equal("StopBrowserCommand", JsonDocument.Parse(JsonSerializer.Serialize(new StopBrowserCommand(id))).RootElement.GetProperty("$type").GetString());
            var page = JsonDocument.Parse(JsonSerializer.Serialize(new GetProfileInfosCommand(10, null))).RootElement;
            Assert.Equal("CyneRex.ProductsIntegration.GetProfileInfosCommand", page.GetProperty("$type").GetString());
            Assert.Equal(10, page.GetProperty("SkipCount").GetInt32());
            Assert.Equal(JsonValueKind.Null, page.GetProperty("MaxResultCount").ValueKind);
        }

        [Fact]
        public void ResponsesComeBackFromJson()
        {
            var options = SerializationOptions.GetSerializerOptions();
            var profiles = JsonSerializer.Deserialize<GetProfileInfosResponse>("{\"profiles\":[{\"id\":\"1\",\"name\":\"Main\"},{\"id\":\"2\"}],\"totalCount\":5}", options);
            Assert.Equal(5, profiles.TotalCount);
            Assert.Equal(new[] { "Main (1 )", "2" }, Array.ConvertAll(profiles.Profiles, p => p.ToString()));
            var started = JsonSerializer.Deserialize<StartBrowserResponse>("{\"processId\":12,\"connectionString\":null}", options);
            Assert.Equal((12, null), (started.ProcessId, started.ConnectionString));
            Assert.Equal("", new ProfileInfo().ToString());
        }

        [Fact]
        public void ProfileIdsMatchWithAnEmptyWorkspaceInAnyFormAndRoundTrip()
        {
            var plain = new IntegrationProfileId { ProfileId = "p" };
            Assert.True(plain == new IntegrationProfileId { ProfileId = "p", WorkspaceId = Guid.Empty.ToString() });
            Assert.True(plain == new IntegrationProfileId { ProfileId = "p", WorkspaceId = " " });
            Assert.True(plain != new IntegrationProfileId { ProfileId = "P" });
            Assert.True(new IntegrationProfileId { ProfileId = "p", WorkspaceId = "a" } != new IntegrationProfileId { ProfileId = "p", WorkspaceId = "A" });
            Assert.False(plain == null);
            Assert.Single(new System.Collections.Generic.HashSet<IntegrationProfileId> { plain, new IntegrationProfileId { ProfileId = "p", WorkspaceId = Guid.Empty.ToString() } });
            var withWorkspace = new IntegrationProfileId { ProfileId = "p", WorkspaceId = "w" };
            Assert.Equal(withWorkspace, IntegrationProfileId.FromJson(withWorkspace.ToJson()));
            Assert.Null(IntegrationProfileId.FromJson("  "));
        }
    }

    public class SimpleProjectTests
    {
        [Fact]
        public void CloneSharesTheFileAndTypeAndLoadingFromAStringIsNotSupported()
        {
            var project = new SimpleProject { ProjectFileLocation = new FileInfo("a.xmlz") };
            Assert.Equal(ProjectType.Undefined, project.ProjectType);
            var clone = (SimpleProject)project.Clone();
            Assert.NotSame(project, clone);
            Assert.Same(project.ProjectFileLocation, clone.ProjectFileLocation);
            Assert.Throws<NotSupportedException>(() => project.LoadFromString("<project/>"));
        }
    }

    public class HierarchyResultTests
    {
        [Theory]
        [InlineData("Result: Parcel(1)", true)]
        [InlineData("Result: Parcel(0)", false)]
        [InlineData("Result: Parcel(1a)", false)]
        [InlineData("nothing", false)]
        [InlineData(null, false)]
        public void ParcelOneReadsAsTrue(string output, bool value)
        {
            Assert.Equal(value, new global::Android.Sdk.Hierarchy.BooleanResult(output).Value);
        }

        [Fact]
        public void PropertiesAreEqualByNameAndValueAndProgressIsClamped()
        {
            var a = new global::Android.Sdk.Hierarchy.Property { Name = "text", Value = "OK" };
            Assert.Equal(a, new global::Android.Sdk.Hierarchy.Property { Name = "text", Value = "OK" });
            Assert.Equal(a.GetHashCode(), new global::Android.Sdk.Hierarchy.Property { Name = "text", Value = "OK" }.GetHashCode());
            Assert.NotEqual(a, new global::Android.Sdk.Hierarchy.Property { Name = "text", Value = "ok" });
            Assert.Equal("text:OK", a.ToString());
            Assert.Equal(0, new global::Android.EventArgs.ProgressEventArgs(-5).Percent);
            Assert.Equal(100, new global::Android.EventArgs.ProgressEventArgs(150).Percent);
        }
    }
}

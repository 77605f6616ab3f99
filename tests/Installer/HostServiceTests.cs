using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InstHost;
using InstInterface;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests.Installer
{
    public class SilentModeTests : IDisposable
    {
        private const string ValidSaleId = "0a1b2-c3d4e-5f6a7-b8c9d-0e1f2";

        public SilentModeTests()
        {
            SilentInstallerService.IsSilentMode = false;
            SilentInstallerService.ValidateParams();
            SilentInstallerService.IsSilentMode = true;
        }

        public void Dispose()
        {
            SilentInstallerService.IsSilentMode = false;
            SilentInstallerService.ValidateParams();
        }

        private static ProductDescription Product(string version) => new ProductDescription { Name = "Editor" + version, Locale = "ru", Version = version };

        [Fact]
        public void ValidationDropsAHalfCredentialPairABadSaleIdAndTheWaitInAHiddenWindow()
        {
            SilentInstallerService.InputLogin = "user";
            SilentInstallerService.SaleID = "not-an-id";
            SilentInstallerService.IsHiddenWindow = true;
            SilentInstallerService.WaitUserAction = true;
            SilentInstallerService.ValidateParams();
            Assert.Equal(("", "", "", false), (SilentInstallerService.InputLogin, SilentInstallerService.InputPassword, SilentInstallerService.SaleID, SilentInstallerService.WaitUserAction));

            SilentInstallerService.InputLogin = "user";
            SilentInstallerService.InputPassword = "pass";
            SilentInstallerService.SaleID = ValidSaleId;
            SilentInstallerService.ValidateParams();
            Assert.Equal(("user", ValidSaleId), (SilentInstallerService.InputLogin, SilentInstallerService.SaleID));
        }

        [Fact]
        public void OutsideSilentModeValidationResetsEverything()
        {
            SilentInstallerService.SilentInstallationType = SilentInstallationType.UpdateByVersion;
            SilentInstallerService.InputInstallPath = "path";
            SilentInstallerService.HasError = true;
            SilentInstallerService.IsSilentMode = false;
            SilentInstallerService.ValidateParams();
            Assert.Equal((SilentInstallationType.Default, "", false), (SilentInstallerService.SilentInstallationType, SilentInstallerService.InputInstallPath, SilentInstallerService.HasError));
            SilentInstallerService.IsSilentMode = true;
            SilentInstallerService.HasError = true;
            Assert.False(SilentInstallerService.IsSilentMode);
        }

        [Fact]
        public void PicksTheOldestProductToUpdateOrInstallsWhenNoneIsThere()
        {
            var installed = new List<ProductDescription> { Product("2.0"), Product("1.5"), Product("10.0") };
            SilentInstallerService.SilentInstallationType = SilentInstallationType.UpdateOldest;
            var picked = SilentInstallerService.GetUpdatedProduct(installed, new Version(11, 0), out var status, out var page);
            Assert.Equal(("1.5", ProductInstructionStatusEnum.Update, PageName.LoginPage), (picked.Version, status, page));

            SilentInstallerService.SilentInstallationType = SilentInstallationType.Default;
            Assert.Null(SilentInstallerService.GetUpdatedProduct(new List<ProductDescription>(), new Version(1, 0), out status, out page));
            Assert.Equal((ProductInstructionStatusEnum.Install, PageName.InstallPathPage), (status, page));

            SilentInstallerService.SilentInstallationType = SilentInstallationType.InstallStandAlone;
            Assert.Null(SilentInstallerService.GetUpdatedProduct(installed, new Version(1, 0), out status, out page));
            Assert.Equal((ProductInstructionStatusEnum.Install, PageName.InstallPathPage), (status, page));
        }

        [Theory]
        [InlineData("3.0", ProductInstructionStatusEnum.Update)]
        [InlineData("2.0", ProductInstructionStatusEnum.Reinstall)]
        public void UpdateByVersionUpdatesOnlyWithANewerInstaller(string installer, ProductInstructionStatusEnum expected)
        {
            SilentInstallerService.SilentInstallationType = SilentInstallationType.UpdateByVersion;
            SilentInstallerService.UpdatingVersion = "2.0";
            var picked = SilentInstallerService.GetUpdatedProduct(new List<ProductDescription> { Product("1.0"), Product("2.0") }, new Version(installer), out var status, out var page);
            Assert.Equal(("2.0", expected, PageName.LoginPage), (picked.Version, status, page));
        }

        [Fact]
        public void SaleIdMustMatchTheOneRegisteredForTheProduct()
        {
            var product = Product("7.0");
            product.Name = "Sale" + Guid.NewGuid().ToString("N");
            var keyPath = $@"Software\Elrivik\ru\{product.Name}\7.0";
            using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                key.SetValue("sale_id", ValidSaleId);
            }
            Assert.True(SilentInstallerService.CheckSaleID(product));
            SilentInstallerService.SaleID = ValidSaleId;
            Assert.True(SilentInstallerService.CheckSaleID(product));
            Assert.False(SilentInstallerService.CheckSaleID(Product("8.0")));

            SilentInstallerService.SilentInstallationType = SilentInstallationType.UpdateOldest;
            var other = Product("1.0");
            other.Name = product.Name;
            using (var key = Registry.CurrentUser.CreateSubKey($@"Software\Elrivik\ru\{product.Name}\1.0"))
            {
                key.SetValue("sale_id", "ffff0-ffff0-ffff0-ffff0-ffff0");
            }
            Assert.Same(product, SilentInstallerService.GetUpdatedProduct(new List<ProductDescription> { other, product }, new Version(9, 0), out _, out _));
            Registry.CurrentUser.DeleteSubKeyTree($@"Software\Elrivik\ru\{product.Name}");
        }
    }

    public class HostServiceTests
    {
        [Fact]
        public void RegistryDumpHoldsValuesKindsAndSubKeysAndRestoreNeedsTheWindowsRegistry()
        {
            var path = @"Software\DumpTest" + Guid.NewGuid().ToString("N");
            using (var key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue("text", "a");
                key.SetValue("number", 5, RegistryValueKind.DWord);
                key.CreateSubKey("child").SetValue("inner", "b");
            }
            RegistryUtilities.RegKeyDump dump;
            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                dump = RegistryUtilities.DumpKey(key);
            }
            Registry.CurrentUser.DeleteSubKeyTree(path);
            Assert.Equal("number: 5", dump.Values.Single(v => v.Name == "number").ToString());
            Assert.Equal(RegistryValueKind.DWord, dump.Values.Single(v => v.Name == "number").Kind);
            var child = Assert.Single(dump.SubKeys);
            Assert.EndsWith(@"\child", child.ToString());
            Assert.Equal("b", Assert.Single(child.Values).Value);

            // The hive prefix is cut off and leaves a leading backslash, which only the Windows
            // registry accepts; Mono's registry refuses the key.
            Assert.ThrowsAny<Exception>(() => RegistryUtilities.RestoreKey(dump));
            Assert.Null(RegistryUtilities.RestoreKey(new RegistryUtilities.RegKeyDump { Name = "HKEY_UNKNOWN\\x" }));
        }

        [Fact]
        public void ErrorReportingIsSwitchedOffAndOnForTheCurrentUser()
        {
            const string path = @"Software\Microsoft\Windows\Windows Error Reporting";
            Registry.CurrentUser.CreateSubKey(path).Close();
            ErrorReporting.DisableErrorReporting(new List<string> { "app.exe" });
            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                Assert.Equal(1, key.GetValue("Disabled"));
            }
            ErrorReporting.EnableErrorReporting();
            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                Assert.Equal(0, key.GetValue("Disabled"));
            }
        }

        [Fact]
        public void AppSettingsAreSavedAndLoadedAndABadFileLeavesThem()
        {
            using (var temp = new TempFolder())
            {
                var path = temp.File("instset.xml");
                Assert.True(new AppSettings { Uninstall = true, DefaultSelected = "Editor" }.Save(path));
                var loaded = new AppSettings();
                loaded.Load(path);
                Assert.Equal((true, "Editor"), (loaded.Uninstall, loaded.DefaultSelected));

                loaded.Load(temp.File("bad.xml", "<AppSettings><uninstall>maybe</uninstall></AppSettings>"));
                Assert.True(loaded.Uninstall);
                Assert.False(new AppSettings().Save(temp.File(@"no\such\dir.xml")));
                Assert.Same(AppSettings.Instance, AppSettings.Instance);
            }
        }

        [Fact]
        public void LoggerWritesStatusAndProcessIdAndStripsSeparators()
        {
            using (var temp = new TempFolder())
            {
                var previous = Logger.LogPath;
                Logger.LogPath = temp.File("log.txt");
                Logger.ProcessId = 42;
                Logger.WriteW("a|b;c");
                Logger.Write("failed", new InvalidOperationException("why"));
                Logger.LogPath = previous;
                var lines = File.ReadAllLines(temp.File("log.txt"));
                Assert.EndsWith("| 0042 | warn  | abc", lines[0]);
                Assert.Contains(" ERROR | failed Error: why", lines[1]);
            }
        }

        [Fact]
        public void ResourcesAreReadFromTheHostAssembly()
        {
            HostResources.Init(new Dictionary<string, byte[]> { ["a.bin"] = new byte[] { 1 } }, new Dictionary<string, byte[]> { ["raw.bin"] = new byte[] { 2, 3 } });
            Assert.Equal(new byte[] { 1 }, ResourcesProvider.GetResource("a.bin"));
            Assert.Null(ResourcesProvider.GetResource("missing"));
            Assert.Equal(2, ResourcesProvider.GetStream("raw.bin").Length);
            Assert.Null(ResourcesProvider.GetStream("missing"));
        }
    }
}

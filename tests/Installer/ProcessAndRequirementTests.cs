using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using InstInterface;
using InstInterface.InstallerActions;
using InstInterface.Requirements;
using Xunit;

namespace Program.Tests.Installer
{
    public class CompositeAndProcessTests
    {
        [Fact]
        public void CompositeScalesChildRangesStopsAtAFailureAndUndoesBack()
        {
            var log = new List<string>();
            CustomAction Step(string name, int start, bool ok) => new CustomAction { CustomName = name, StartPercent = start, DoFunc = () => { log.Add(name); return ok; }, UndoFunc = () => log.Add("undo " + name) };
            var processor = new RecordingProcessor();
            var composite = new CompositeAction { Processor = processor, StartPercent = 20, EndPercent = 60 };
            composite.Actions.AddRange(new[] { Step("a", 0, true), Step("b", 50, false), Step("c", 75, true) });

            Assert.False(composite.Do());
            Assert.Equal((20, 40), (composite.Actions[0].StartPercent, composite.Actions[0].EndPercent));
            Assert.Equal((40, 50), (composite.Actions[1].StartPercent, composite.Actions[1].EndPercent));
            Assert.Single(processor.Errors);
            composite.Undo();
            Assert.Equal(new[] { "a", "b", "undo b", "undo a" }, log);
        }

        [Fact]
        public void CompositeStopsOnAbortAndCustomActionWithoutDelegateFails()
        {
            var composite = new CompositeAction { Processor = new RecordingProcessor { IsAbortedByUser = true } };
            composite.Actions.Add(new CustomAction { DoFunc = () => throw new InvalidOperationException() });
            Assert.False(composite.Do());
            Assert.False(new CustomAction().Do());
            new CustomAction().Undo();
            Assert.Equal("Объединенный action", new CompositeAction().Name);
        }

        [Fact]
        public void KillsTheProcessesThatRunFromTheFolder()
        {
            using (var temp = new TempFolder())
            {
                var program = Path.Combine(Directory.CreateDirectory(temp.File("App")).FullName, "sleep");
                var sibling = Path.Combine(Directory.CreateDirectory(temp.File("App2")).FullName, "sleep");
                File.Copy("/bin/sleep", program);
                File.Copy("/bin/sleep", sibling);
                using (var process = Process.Start(program, "60"))
                using (var other = Process.Start(sibling, "60"))
                {
                    System.Threading.Thread.Sleep(300);
                    Assert.True(new KillProcessesAction { Processor = new RecordingProcessor(), WorkingDirectory = temp.File("app") }.Do());
                    Assert.True(process.WaitForExit(5000));
                    Assert.False(other.HasExited);
                    other.Kill();
                }
            }
        }

        [Fact]
        public void RunsAProgramFromTheResourcesAndChecksItsExitCode()
        {
            HostResources.Init(new Dictionary<string, byte[]> { ["setup.exe"] = HostResources.ExitProgram(3) });
            var processor = new RecordingProcessor();
            Assert.True(new InstallProgramAction { Processor = processor, ResourceName = "setup.exe", SuccessCodes = new List<int> { 0, 3 } }.Do());
            Assert.True(new InstallProgramAction { Processor = processor, ResourceName = "setup.exe" }.Do());
            Assert.Empty(processor.Errors);
            Assert.False(new InstallProgramAction { Processor = processor, ResourceName = "setup.exe", SuccessCodes = new List<int> { 0 } }.Do());
            Assert.False(new InstallProgramAction { Processor = processor, ResourceName = "unknown.exe" }.Do());
            Assert.Equal(2, processor.Errors.Count);
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "InstallProgram")));
        }

        [Fact]
        public void PrecompilesTheExtractedModulesEvenWhenNgenWritesMuchOutput()
        {
            using (var temp = new TempFolder())
            {
                HostResources.Init(new Dictionary<string, byte[]> { ["ngen.rar"] = HostResources.ExitProgram(1, 200000), ["zapros.rar"] = FileActionTests.Zip(("Zapros.dll", "")) });
                var install = new InstallDllAction { Processor = new RecordingProcessor(), TempNgenDir = temp.File("ngen") };
                var run = System.Threading.Tasks.Task.Run(() => install.Do());
                Assert.True(run.Wait(60000));
                Assert.True(run.Result);
                // The action removes its temp folder on a thread of its own.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => !Directory.Exists(temp.File("ngen")), 10000));
            }
        }

        [Fact]
        public void ShortcutsWithoutTheWindowsShellFailAndLeaveNothing()
        {
            var shortcut = new ProductShortcut { Name = "Editor", TargetPath = "/opt/editor/editor.exe", Destination = ShortcutDestinationEnum.Desctop };
            var action = new CreateShortcutsAction { Processor = new RecordingProcessor(), Product = new TestInstruction(), ShortcutsForCreate = new List<ProductShortcut> { shortcut } };
            Assert.False(action.Do());
            Assert.Empty(action.FileList);
            ProductShortcut.CreateShortcuts(new TestInstruction(), new RecordingProcessor(), new List<ProductShortcut> { shortcut });
            Assert.True(new CreateShortcutsAction().Do());
        }
    }

    public class RequirementTests
    {
        [Fact]
        public void FreeSpaceIsEnoughForASmallNeedAndNotForAHugeOne()
        {
            var small = new AmountOfFreeMemoryRequirement { NeedFreeMemory = 1 };
            small.Define();
            Assert.True(small.IsAvailable);
            var huge = new AmountOfFreeMemoryRequirement { NeedFreeMemory = int.MaxValue };
            huge.Define();
            Assert.False(huge.IsAvailable);
            Assert.True(huge.BreakProccess);
            Assert.NotNull(huge.WarningText);
        }

        [Fact]
        public void MinimumOsVersionComparesWithThisSystemsVersion()
        {
            var requirement = new MinOSVersionRequirement { Version = MinOSVersionRequirement.OSNamesEnum.WindowsXP, ServicePack = 2 };
            requirement.Define();
            Assert.Equal("Minimal OS version 'Windows XP SP2'", requirement.Name);
            Assert.Equal(Environment.OSVersion.Version >= new Version(5, 1, 2600, 2 << 16), requirement.IsAvailable);
        }

        [Fact]
        public void ARunningProcessBlocksAndAnAbsentOneDoesNot()
        {
            using (var temp = new TempFolder())
            {
                var program = temp.File("sleepy" + Guid.NewGuid().ToString("N").Substring(0, 6));
                File.Copy("/bin/sleep", program);
                using (var process = Process.Start(program, "60"))
                {
                    System.Threading.Thread.Sleep(300);
                    var running = new RunningProcessRequirement { ProcessName = Path.GetFileName(program).ToUpperInvariant() };
                    running.Define();
                    Assert.False(running.IsAvailable);
                    Assert.Contains(Path.GetFileName(program).ToUpperInvariant(), running.WarningText);
                    process.Kill();
                    process.WaitForExit();
                }
                var absent = new RunningProcessRequirement { ProcessName = "no-such-process" };
                absent.Define();
                Assert.True(absent.IsAvailable);
            }
        }

        [Fact]
        public void WindowTitleCheckOnlyWarnsAndXpCheckFollowsTheMajorVersion()
        {
            var bitGuard = new BitGuardWarningRequirement();
            bitGuard.Define();
            Assert.True(bitGuard.IsAvailable);
            Assert.False(bitGuard.IsWarning);

            var xp = new WindowsXPRequirement { MinVersion = "5.1" };
            xp.Define();
            Assert.Equal(Environment.OSVersion.Version.Major != 5, xp.IsAvailable);
        }

        [Fact]
        public void WmiQueryFailsWhereWmiIsMissing()
        {
            var wmi = new WMIRequirement();
            wmi.Define();
            Assert.False(wmi.IsAvailable);
            Assert.NotNull(wmi.WarningText);
        }

        [Fact]
        public void DotNetCheckIsSkippedOnRequestAndFailsWithoutTheRuntimeOrItsInstaller()
        {
            var skipped = new DotNetFrameworkRequirement { NoAddSoftware = true };
            skipped.Define();
            Assert.True(skipped.IsAvailable);

            HostResources.Init(new Dictionary<string, byte[]>());
            var requirement = new DotNetFrameworkRequirement { VersionDotNet = "v4.7.2 and later", ResourceName = "ndp.exe" };
            Assert.Empty(requirement.GetAllDotNetVersions());
            var usersFile = Path.Combine(Path.GetTempPath(), "users-file.txt");
            File.WriteAllText(usersFile, "kept");
            requirement.Define();
            Assert.False(requirement.IsAvailable);
            Assert.NotNull(requirement.WarningText);
            Assert.Equal("kept", File.ReadAllText(usersFile));
            File.Delete(usersFile);
        }

        [Fact]
        public void RedistributableRunsItsInstallerAndJudgesTheExitCode()
        {
            HostResources.Init(new Dictionary<string, byte[]> { ["redist.exe"] = HostResources.ExitProgram(5) });
            var failing = new RedistributableRequirement { ResourceName = "redist.exe", Version = "4.8", Link = "link", OnlyForx64 = true, SuccessCodes = new List<int> { 0 } };
            failing.Define();
            Assert.Equal((false, true, true, "link"), (failing.IsAvailable, failing.IsWarning, failing.BreakProccess, failing.ExternalLink));

            var passing = new RedistributableRequirement { ResourceName = "redist.exe", SuccessCodes = new List<int> { 5 } };
            passing.Define();
            Assert.True(passing.IsAvailable);

            var skipped = new RedistributableRequirement { NoAddSoftware = true };
            skipped.Define();
            Assert.True(skipped.IsAvailable);

            var archive = new MemoryStream();
            using (var zip = new System.IO.Compression.ZipArchive(archive, System.IO.Compression.ZipArchiveMode.Create, true))
            using (var entry = zip.CreateEntry("tools/redist.exe").Open())
            {
                var program = HostResources.ExitProgram(5);
                entry.Write(program, 0, program.Length);
            }
            HostResources.Init(new Dictionary<string, byte[]> { ["redist.zip"] = archive.ToArray() });
            var fromArchive = new RedistributableRequirement { ResourceName = @"redist.zip\redist.exe", SuccessCodes = new List<int> { 5 } };
            RedistributableRequirement.ResourcesFromArchive = true;
            try
            {
                fromArchive.Define();
            }
            finally
            {
                RedistributableRequirement.ResourcesFromArchive = false;
            }
            Assert.True(fromArchive.IsAvailable);
        }

        [Fact]
        public void DotNetVersionsAreFoundWhenTheV4KeyHoldsOnlyItsSubkeys()
        {
            const string ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
            using (var full = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ndp + @"\v4\Full"))
            {
                full.SetValue("Install", 1);
                full.SetValue("Version", "4.5.1");
            }
            try
            {
                Assert.Contains(@"v4\Full", new DotNetFrameworkRequirement().GetAllDotNetVersions());
                Assert.Contains("4.5-Full", new CheckOrInstallDotNetFrameworkAction().GetAllDotNetVersions());
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(ndp);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using InstInterface;
using InstInterface.InstallerActions;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests.Installer
{
    public class FileActionTests
    {
        internal static byte[] Zip(params (string Name, string Text)[] entries)
        {
            var buffer = new MemoryStream();
            using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
            {
                foreach (var (name, text) in entries)
                {
                    var entry = zip.CreateEntry(name);
                    if (text != null)
                    {
                        using (var writer = new StreamWriter(entry.Open()))
                        {
                            writer.Write(text);
                        }
                    }
                }
            }
            return buffer.ToArray();
        }

        [Fact]
        public void BackupCopiesFilesAwayAndUndoMovesThemBack()
        {
            using (var temp = new TempFolder())
            {
                var source = temp.File(@"app\a.txt", "original");
                var config = temp.File(@"app\cfg.ini", "settings");
                var backup = new BackupFilesAction
                {
                    Processor = new RecordingProcessor(),
                    BackupDirectory = temp.File("bak"),
                    SourcePathList = new List<FileSystemInfo> { new FileInfo(source), new DirectoryInfo(temp.File("app")), new DirectoryInfo(temp.File("gone")), new FileInfo(config) },
                };
                Assert.True(backup.Do());
                Assert.Equal(3, backup.BackupPathList.Count);
                Assert.Equal("original", File.ReadAllText(backup.BackupPathList[0].FullName));

                File.WriteAllText(source, "installed");
                File.WriteAllText(config, "installed");
                backup.Undo();
                Assert.Equal(("original", "settings"), (File.ReadAllText(source), File.ReadAllText(config)));
                Assert.False(File.Exists(backup.BackupPathList[0].FullName));
            }
        }

        [Fact]
        public void CopyFileCopiesAndUndoDeletesTheCopyAndAMissingSourceFails()
        {
            using (var temp = new TempFolder())
            {
                var processor = new RecordingProcessor();
                var copy = new CopyFileAction { Processor = processor, FilePath = temp.File("a.txt", "a"), CopyFilePath = temp.File("b.txt") };
                Assert.True(copy.Do());
                Assert.Equal("a", File.ReadAllText(copy.CopyFilePath));
                copy.Undo();
                Assert.False(File.Exists(copy.CopyFilePath));

                var overwrite = new CopyFileAction { Processor = processor, FilePath = copy.FilePath, CopyFilePath = temp.File("old.txt", "old") };
                Assert.True(overwrite.Do());
                overwrite.Undo();
                Assert.Equal("old", File.ReadAllText(overwrite.CopyFilePath));

                Assert.False(new CopyFileAction { Processor = processor, FilePath = temp.File("none.txt"), CopyFilePath = temp.File("c.txt") }.Do());
                Assert.Single(processor.Errors);
            }
        }

        [Fact]
        public void CopyFilesCopiesDirectoriesFilesAndRenamesSkipsListedMissesAndUndoes()
        {
            using (var temp = new TempFolder())
            {
                var sourceDir = temp.File("src");
                temp.File(@"src\sub\a.txt", "a");
                temp.File(@"src\sub\deep\c.txt", "c");
                temp.File(@"src\b.txt", "b");
                var missing = new FileInfo(@"sub\missing.txt");
                var copy = new CopyFilesAction
                {
                    Processor = new RecordingProcessor(),
                    SourceDir = sourceDir,
                    TargetDir = temp.File("dst"),
                    RelativePathList = new List<FileSystemInfo> { new DirectoryInfo("sub"), new DirectoryInfo(@"sub\deep"), new FileInfo(@"sub\a.txt"), new FileInfo(@"sub\deep\c.txt"), missing },
                    RelativeMissList = new List<FileSystemInfo> { missing },
                    WithRenameList = new List<CopyFilesAction.FileWithRename> { new CopyFilesAction.FileWithRename { FileInfo = new FileInfo("b.txt"), NewName = "renamed.txt" } },
                };
                Assert.True(copy.Do());
                Assert.Equal("a", File.ReadAllText(temp.File(@"dst\sub\a.txt")));
                Assert.Equal("c", File.ReadAllText(temp.File(@"dst\sub\deep\c.txt")));
                Assert.Equal("b", File.ReadAllText(temp.File(@"dst\renamed.txt")));
                Assert.False(File.Exists(temp.File(@"dst\sub\missing.txt")));

                copy.Undo();
                Assert.False(Directory.Exists(temp.File("dst")));
            }
        }

        [Fact]
        public void CopyFilesFailsOnAMissingFileThatIsNotListedAsAMiss()
        {
            using (var temp = new TempFolder())
            {
                var processor = new RecordingProcessor();
                var copy = new CopyFilesAction
                {
                    Processor = processor,
                    SourceDir = temp.Path,
                    TargetDir = temp.File("dst"),
                    RelativePathList = new List<FileSystemInfo> { new FileInfo("missing.txt") },
                    RelativeMissList = new List<FileSystemInfo>(),
                };
                Assert.False(copy.Do());
                Assert.Single(processor.Errors);
            }
        }

        [Fact]
        public void CopyFolderKeepsToTheWhiteAndBlackListsAndUndoRemovesTheEmptiedFolder()
        {
            using (var temp = new TempFolder())
            {
                var source = temp.File("src");
                temp.File(@"src\keep.txt", "k");
                temp.File(@"src\skip.txt", "s");
                temp.File(@"src\drop.txt", "d");
                var target = temp.File("dst");
                var copy = new CopyFolderAction
                {
                    Processor = new RecordingProcessor(),
                    FolderPath = source,
                    CopyFolderPath = target,
                    WhiteList = new List<string> { "keep.txt", "drop.txt" },
                    BlackList = new List<string> { "drop.txt" },
                    NotCopySubDirectories = true,
                };
                Assert.True(copy.Do());
                Assert.Equal(new[] { "keep.txt" }, Directory.GetFiles(target).Select(Path.GetFileName));

                copy.Undo();
                Assert.False(Directory.Exists(target));
            }
        }

        [Fact]
        public void CopyFolderLeavesExistingFilesWithoutOverwriteAndSkipsSubfoldersWhenAsked()
        {
            using (var temp = new TempFolder())
            {
                temp.File(@"src\a.txt", "new");
                temp.File(@"src\deep\b.txt", "b");
                var existing = temp.File(@"dst\a.txt", "old");
                var copy = new CopyFolderAction { Processor = new RecordingProcessor(), FolderPath = temp.File("src"), CopyFolderPath = temp.File("dst"), NotCopySubDirectories = true };
                Assert.True(copy.Do());
                Assert.Equal("old", File.ReadAllText(existing));
                Assert.False(Directory.Exists(temp.File(@"dst\deep")));
                copy.Undo();
                Assert.True(File.Exists(existing));

                Assert.True(new CopyFolderAction { Processor = new RecordingProcessor(), FolderPath = temp.File("none"), CopyFolderPath = temp.File("x") }.Do());
            }
        }

        [Fact]
        public void ExtractsAZipFileIntoTheTargetAndUndoRemovesIt()
        {
            using (var temp = new TempFolder())
            {
                var archive = temp.File("a.zip");
                File.WriteAllBytes(archive, Zip(("dir/", null), ("dir/a.txt", "a"), ("b.txt", "b")));
                var processor = new RecordingProcessor();
                var extract = new ExtractFilesAction { Processor = processor, ArchivePath = archive, TargetDir = temp.File("out") };
                using (new FileStream(archive, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Assert.True(extract.Do());
                }
                Assert.Equal("a", File.ReadAllText(temp.File(@"out\dir\a.txt")));
                Assert.Equal("b", File.ReadAllText(temp.File(@"out\b.txt")));
                Assert.Equal(4, extract.PathList.Count);

                extract.Undo();
                Assert.False(Directory.Exists(temp.File("out")));
            }
        }

        [Fact]
        public void ExtractsFromAResourceAndAStreamAndFlattensWhenFilesOnly()
        {
            using (var temp = new TempFolder())
            {
                var zip = Zip(("dir/a.txt", "a"));
                HostResources.Init(new Dictionary<string, byte[]> { ["files.zip"] = zip }, new Dictionary<string, byte[]> { ["stream.zip"] = zip });
                Assert.True(new ExtractFilesAction { ArchiveResource = "files.zip", TargetDir = temp.File("res") }.Do());
                Assert.True(File.Exists(temp.File(@"res\dir\a.txt")));
                Assert.True(new ExtractFilesAction { ArchiveResource = "stream.zip", FromStream = true, FilesOnly = true, TargetDir = temp.File("flat") }.Do());
                Assert.Equal("a", File.ReadAllText(temp.File(@"flat\a.txt")));
            }
        }

        [Fact]
        public void RefusesAnEntryThatLeavesTheTarget()
        {
            using (var temp = new TempFolder())
            {
                var archive = temp.File("evil.zip");
                File.WriteAllBytes(archive, Zip(("../evil.txt", "x")));
                var processor = new RecordingProcessor();
                Assert.False(new ExtractFilesAction { Processor = processor, ArchivePath = archive, TargetDir = temp.File("out") }.Do());
                Assert.False(File.Exists(temp.File("evil.txt")));
                Assert.Single(processor.Errors);
            }
        }

        [Fact]
        public void KeepsAnExistingFileWithoutOverwriteAndStopsOnAbort()
        {
            using (var temp = new TempFolder())
            {
                var archive = temp.File("a.zip");
                File.WriteAllBytes(archive, Zip(("a.txt", "new"), ("b.txt", "b")));
                var existing = temp.File(@"out\a.txt", "old");
                var keeping = new ExtractFilesAction { Processor = new RecordingProcessor(), ArchivePath = archive, TargetDir = temp.File("out"), Overwrite = false };
                Assert.True(keeping.Do());
                Assert.Equal("old", File.ReadAllText(existing));
                keeping.Undo();
                Assert.Equal(("old", false), (File.ReadAllText(existing), File.Exists(temp.File(@"out\b.txt"))));

                var aborted = new ExtractFilesAction { Processor = new RecordingProcessor { IsAbortedByUser = true }, ArchivePath = archive, TargetDir = temp.File("aborted") };
                Assert.False(aborted.Do());
                Assert.False(File.Exists(temp.File(@"aborted\a.txt")));
            }
        }

        [Fact]
        public void SavesAFileAndAResourceAndUndoDeletesThem()
        {
            using (var temp = new TempFolder())
            {
                var save = new SaveFileAction { SavePath = temp.File("a.bin"), FileContent = new byte[] { 1, 2 } };
                Assert.True(save.Do());
                Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(save.SavePath));
                save.Undo();
                Assert.False(File.Exists(save.SavePath));
                var overwrite = new SaveFileAction { SavePath = temp.File("old.bin", "old"), FileContent = new byte[] { 1 } };
                Assert.True(overwrite.Do());
                overwrite.Undo();
                Assert.Equal("old", File.ReadAllText(overwrite.SavePath));

                HostResources.Init(new Dictionary<string, byte[]> { ["r.bin"] = new byte[] { 7 } });
                var fromResource = new SaveFileFromResourceAction { ResourceName = "r.bin", FilePath = temp.File("r.bin") };
                Assert.True(fromResource.Do());
                Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(fromResource.FilePath));
                fromResource.Undo();
                Assert.False(File.Exists(fromResource.FilePath));

                var processor = new RecordingProcessor();
                Assert.False(new SaveFileAction { Processor = processor, SavePath = temp.File(@"no\dir.bin"), FileContent = new byte[0] }.Do());
                Assert.False(new SaveFileFromResourceAction { Processor = processor, ResourceName = "unknown", FilePath = temp.File("u.bin") }.Do());
                Assert.Equal(2, processor.Errors.Count);
            }
        }

        [Fact]
        public void RemovesListedFilesThenEmptyFoldersDeepestFirst()
        {
            using (var temp = new TempFolder())
            {
                var file = temp.File(@"a\b\c.txt", "c");
                var keep = temp.File(@"k\keep.txt", "k");
                var remove = new RemoveFilesAction
                {
                    Processor = new RecordingProcessor(),
                    PathList = new List<FileSystemInfo> { new DirectoryInfo(temp.File("a")), new FileInfo(file), new DirectoryInfo(temp.File(@"a\b")), new DirectoryInfo(temp.File("k")) },
                };
                Assert.True(remove.Do());
                Assert.False(Directory.Exists(temp.File("a")));
                Assert.True(File.Exists(keep));
                Assert.True(new RemoveFilesAction().Do());
            }
        }

        [Fact]
        public void RegistersInstalledFilesReadsThemBackAndUnregisters()
        {
            using (var temp = new TempFolder())
            {
                var instruction = new TestInstruction();
                instruction.Description.Manufacturer = "Maker" + Guid.NewGuid().ToString("N");
                var keyPath = $@"Software\{instruction.Description.Manufacturer}\ru\Editor\1.0";
                var processor = new RecordingProcessor { InstallPath = temp.Path };
                var files = new List<FileSystemInfo> { new FileInfo(temp.File("a.txt", "a")), new DirectoryInfo(temp.File("d")) };
                var register = new RegisterFilesAction { Product = instruction, Processor = processor, FileList = files };

                Assert.False(register.Do());
                Registry.CurrentUser.CreateSubKey(keyPath).Close();
                Assert.True(register.Do());

                var read = new GetFileListAction { Product = instruction, Processor = processor };
                Assert.True(read.Do());
                Assert.Equal(new[] { files[0].FullName, files[1].FullName }, read.PathList.Take(2).Select(f => f.FullName));
                Assert.IsType<DirectoryInfo>(read.PathList[1]);

                register.Undo();
                using (var key = Registry.CurrentUser.OpenSubKey(keyPath + @"\InstalledFiles"))
                {
                    Assert.Equal(string.Empty, key.GetValue(null));
                }
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + instruction.Description.Manufacturer);
            }
        }

        [Fact]
        public void ImportsNodesAndAttributesFromAnOldConfig()
        {
            using (var temp = new TempFolder())
            {
                var source = temp.File(@"old\app.config", "<c><name>kept</name><opt v=\"9\"/><other>x</other></c>");
                var target = temp.File(@"new\app.config", "<c><name>default</name><opt v=\"1\"/><other>y</other></c>");
                var whole = temp.File(@"old\user.config", "<u>old</u>");
                var wholeTarget = temp.File(@"new\user.config", "<u>new</u>");
                var import = new XmlImportSettingsAction
                {
                    SourceFiles = new List<FileSystemInfo> { new FileInfo(source), new FileInfo(whole) },
                    TargetFiles = new List<FileSystemInfo> { new FileInfo(target), new FileInfo(wholeTarget) },
                };
                var conf = new XmlImportSettingsAction.XmlImportConf { ConfigSearch = "^app" };
                conf.ParamsList.Add(new XmlImportSettingsAction.ParamSearch("/c/name"));
                conf.ParamsList.Add(new XmlImportSettingsAction.ParamSearch("/c/opt", "v"));
                conf.ParamsList.Add(new XmlImportSettingsAction.ParamSearch("/c/missing"));
                import.ImportList.Add(conf);
                import.ImportList.Add(new XmlImportSettingsAction.XmlImportConf { ConfigSearch = "^user" });
                import.ImportList.Add(new XmlImportSettingsAction.XmlImportConf { ConfigSearch = "^none" });

                Assert.True(import.Do());
                var result = File.ReadAllText(target);
                Assert.Contains("<name>kept</name>", result);
                Assert.Contains("v=\"9\"", result);
                Assert.Contains("<other>y</other>", result);
                Assert.Equal("<u>old</u>", File.ReadAllText(wholeTarget));
            }
        }

        [Fact]
        public void ImportRefusesSeveralMatchingSources()
        {
            var import = new XmlImportSettingsAction
            {
                SourceFiles = new List<FileSystemInfo> { new FileInfo("a.config"), new FileInfo("ab.config") },
                TargetFiles = new List<FileSystemInfo>(),
            };
            import.ImportList.Add(new XmlImportSettingsAction.XmlImportConf { ConfigSearch = "a" });
            Assert.Throws<ArgumentException>(() => import.Do());
        }

        [Fact]
        public void DetectsUtf8AndFallsBackToAnsi()
        {
            using (var temp = new TempFolder())
            {
                var utf8 = temp.File("u.txt");
                File.WriteAllBytes(utf8, Encoding.UTF8.GetBytes("привет"));
                var ansi = temp.File("a.txt");
                File.WriteAllBytes(ansi, new byte[] { 0xEF, 0xF0, 0xE8 });
                Assert.Equal(Encoding.UTF8, Utils.DetectEncodingUtf8OrAnsi(utf8));
                Assert.Equal(Encoding.Default, Utils.DetectEncodingUtf8OrAnsi(ansi));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InstInterface;
using InstInterface.InstallerActions;
using Xunit;

namespace Program.Tests.Installer
{
    public class InstructionTests
    {
        private static CustomAction Step(List<string> log, string name, bool ok = true, int start = 0) => new CustomAction
        {
            CustomName = name,
            StartPercent = start,
            DoFunc = () => { log.Add("do " + name); return ok; },
            UndoFunc = () => log.Add("undo " + name),
        };

        [Fact]
        public void RunsTheInstallListWithProgressAndReportsDone()
        {
            var log = new List<string>();
            var processor = new RecordingProcessor { InstallPath = "root" };
            var instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor };
            instruction.Install.AddRange(new[] { Step(log, "a", start: 0), Step(log, "b", start: 40) });
            instruction.Uninstall.Add(Step(log, "never"));

            instruction.DoActions();

            Assert.Equal(new[] { "do a", "do b" }, log);
            Assert.Equal(true, processor.Done);
            Assert.Empty(processor.Errors);
            Assert.Equal(("Подготовка", 0), processor.Progress.First());
            Assert.Equal(40, instruction.Actions[0].EndPercent);
            Assert.Equal(100, instruction.Actions[1].EndPercent);
            Assert.Same(processor, instruction.Actions[1].Processor);
            Assert.Same(instruction, instruction.Actions[1].Product);

            var postDone = false;
            processor = new RecordingProcessor();
            instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor, Post = () => { System.Threading.Thread.Sleep(1500); postDone = true; } };
            instruction.DoActions();
            Assert.True(postDone);
            processor = new RecordingProcessor();
            instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor, Post = () => throw new InvalidOperationException("post") };
            instruction.DoActions();
            Assert.Equal(true, processor.Done);
        }

        [Fact]
        public void FailedStepStopsTheRunAndRollbackUndoesBackToTheFirst()
        {
            var log = new List<string>();
            var processor = new RecordingProcessor();
            var instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor };
            instruction.Install.AddRange(new[] { Step(log, "a"), Step(log, "b", ok: false), Step(log, "c") });

            instruction.DoActions();
            Assert.Null(processor.Done);
            Assert.Contains(processor.Errors, e => e.Contains("b"));

            instruction.RollbackActions();
            Assert.Equal(new[] { "do a", "do b", "undo b", "undo a" }, log);
            Assert.Equal(false, processor.Done);
        }

        [Fact]
        public void ThrowingStepAndUserAbortAreReportedAsErrors()
        {
            var processor = new RecordingProcessor { IsAbortedByUser = true };
            var instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor };
            instruction.Install.Add(new CustomAction());
            instruction.DoActions();
            Assert.Equal("Процесс, был прерван пользователем", Assert.Single(processor.Errors));

            processor = new RecordingProcessor();
            instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Install, InstructionProcessor = processor };
            instruction.Install.Add(new CustomAction { DoFunc = () => throw new InvalidOperationException("boom") });
            instruction.DoActions();
            Assert.EndsWith("boom", Assert.Single(processor.Errors));
        }

        [Fact]
        public void UninstallRunsItsListThenRemovesTheProgramFolder()
        {
            using (var temp = new TempFolder())
            {
                var product = temp.File(@"ru Editor 1.0\app.exe", "x");
                var log = new List<string>();
                var processor = new RecordingProcessor { ChosenPath = temp.Path };
                var instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Uninstall, InstructionProcessor = processor, UninstallIsDeleteFromProgramFiles = true };
                instruction.Uninstall.Add(Step(log, "remove"));

                instruction.DoActions();

                Assert.Equal(new[] { "do remove" }, log);
                Assert.False(Directory.Exists(Path.GetDirectoryName(product)));
                Assert.Equal(true, processor.Done);
            }
        }

        [Fact]
        public void UninstallKeepsTheProgramFolderUnlessAsked()
        {
            using (var temp = new TempFolder())
            {
                var product = temp.File(@"ru Editor 1.0\app.exe", "x");
                var instruction = new TestInstruction { Status = ProductInstructionStatusEnum.Uninstall, InstructionProcessor = new RecordingProcessor { ChosenPath = temp.Path } };
                instruction.UninstallPostActions();
                Assert.True(File.Exists(product));
            }
        }

        [Theory]
        [InlineData(false, @"C:\Apps\ru\Editor\1.0", @"C:\Apps")]
        [InlineData(true, @"C:\Apps\Editor\Editor 1.0", @"C:\Apps\1.0")]
        public void UpdateTakesTheInstallRootFromTheUpdatedProduct(bool oldStyle, string installDir, string root)
        {
            SilentInstallerService.InputInstallPath = string.Empty;
            var log = new List<string>();
            var processor = new RecordingProcessor();
            var instruction = new TestInstruction
            {
                Status = ProductInstructionStatusEnum.Update,
                InstructionProcessor = processor,
                UpdatedProduct = new ProductDescription { Name = "Editor", InstallDir = installDir, OldInstallStyle = oldStyle },
            };
            instruction.Update.Add(Step(log, "update"));
            instruction.DoActions();
            Assert.Equal(root, processor.InstallPath);
            Assert.Equal(new[] { "do update" }, log);
            Assert.Equal(root + @"\ru Editor 1.0", instruction.InstallProductPath);
        }

        [Fact]
        public void OverwriteReachesExtractActionsAndCustomParamsKeepTheLastValue()
        {
            var instruction = new TestInstruction();
            var extract = new ExtractFilesAction();
            instruction.Actions.Add(extract);
            instruction.OverwriteFiles = false;
            Assert.False(extract.Overwrite);

            instruction.AddCustomParam("key", "1");
            instruction.AddCustomParam("key", "2");
            instruction.AddCustomParam("", "3");
            Assert.Equal("2", instruction.GetCustomParam("key"));
            Assert.Null(instruction.GetCustomParam("missing"));
            Assert.Null(instruction.GetCustomParam(null));
        }

        [Fact]
        public void InstructionsSortByTypeIdAndNonInstructionsFirst()
        {
            var a = new TestInstruction();
            a.Description.TypeID = "a";
            var b = new TestInstruction();
            Assert.True(a.CompareTo(b) < 0);
            Assert.Equal(-1, b.CompareTo("text"));
            Assert.Equal("Editor (locale=ru v1.0)", b.ProductDescription.ToString());
        }
    }
}

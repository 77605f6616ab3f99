using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using InstInterface;
using InstInterface.InstallerActions;
using InstInterface.Requirements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests.Installer
{
    /// <summary>The installer program's part: records what the library reports.</summary>
    public class RecordingProcessor : IProductInstallInstructionProcessor
    {
        public string InstallPath { get; set; }
        public string ChosenPath { get; set; }
        public bool IsAbortedByUser { get; set; }
        public List<(string Message, int Percent)> Progress { get; } = new List<(string, int)>();
        public List<string> Errors { get; } = new List<string>();
        public bool? Done { get; private set; }

        public void ReportProgress(string message, int percent, bool important) => Progress.Add((message, percent));
        public void InstallProcessError(string message, string details) => Errors.Add(message + details);
        public void InstallProcessDone(bool success) => Done = success;
    }

    /// <summary>A product's instruction as the installer program writes one.</summary>
    public class TestInstruction : ProductInstallInstructionBase
    {
        public ProductDescription Description = new ProductDescription { Manufacturer = "TestMaker", Name = "Editor", Locale = "ru", Version = "1.0", TypeID = "b" };
        public List<InstallerAction> Install = new List<InstallerAction>();
        public List<InstallerAction> Uninstall = new List<InstallerAction>();
        public List<InstallerAction> Update = new List<InstallerAction>();
        public string AppDataPath = string.Empty;
        public Action Post = () => { };

        public override ProductDescription ProductDescription => Description;
        public override string ProductAppDataPath => AppDataPath;
        public override List<ProductRequirement> GetRequirements() => new List<ProductRequirement>();
        protected override List<InstallerAction> InstallActions() => Install;
        protected override List<InstallerAction> UninstallActions() => Uninstall;
        protected override List<InstallerAction> UpdateActions() => Update;
        protected override List<InstallerAction> ReinstallActions() => Install;
        protected override List<ProductShortcut> GetShortcuts() => new List<ProductShortcut>();
        public override RunAfterProcessDesc GetRunAfterProcess() => null;
        public List<InstallerAction> Actions => actions;
        public override void PostActions() => Post();
    }

    /// <summary>A fresh folder under the temp path, removed afterwards.</summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "inst-" + Guid.NewGuid().ToString("N"));

        static TempFolder()
        {
            Logger.LogPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "installer-log.txt");
        }

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string relative, string text = null)
        {
            var full = System.IO.Path.Combine(Path, relative);
            if (text != null)
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
                System.IO.File.WriteAllText(full, text);
            }
            return full;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Builds what the installer program ships: an assembly holding the "ResourcesList" table of
    /// byte arrays and raw manifest streams, handed to ResourcesProvider.Init.
    /// </summary>
    public static class HostResources
    {
        private static readonly string Folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host-" + Guid.NewGuid().ToString("N"));

        public static void Init(IDictionary<string, byte[]> table, IDictionary<string, byte[]> streams = null)
        {
            Directory.CreateDirectory(Folder);
            var name = "Host" + Guid.NewGuid().ToString("N");
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Folder);
            var module = assembly.DefineDynamicModule(name, name + ".dll");
            var buffer = new MemoryStream();
            var writer = new ResourceWriter(buffer);
            foreach (var entry in table)
            {
                writer.AddResource(entry.Key, entry.Value);
            }
            writer.Generate();
            module.DefineManifestResource("ResourcesList.resources", new MemoryStream(buffer.ToArray()), ResourceAttributes.Public);
            foreach (var entry in streams ?? new Dictionary<string, byte[]>())
            {
                module.DefineManifestResource(entry.Key, new MemoryStream(entry.Value), ResourceAttributes.Public);
            }
            assembly.Save(name + ".dll");
            ResourcesProvider.Init(Assembly.LoadFrom(System.IO.Path.Combine(Folder, name + ".dll")));
        }

        /// <summary>A managed program that writes the given number of characters and exits with the given code.</summary>
        public static byte[] ExitProgram(int code, int output = 0)
        {
            Directory.CreateDirectory(Folder);
            var name = "Exit" + Guid.NewGuid().ToString("N");
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Folder);
            var type = assembly.DefineDynamicModule(name, name + ".exe").DefineType("P", TypeAttributes.Public);
            var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), Type.EmptyTypes);
            var il = main.GetILGenerator();
            if (output > 0)
            {
                il.Emit(OpCodes.Ldc_I4, (int)'x');
                il.Emit(OpCodes.Ldc_I4, output);
                il.Emit(OpCodes.Newobj, typeof(string).GetConstructor(new[] { typeof(char), typeof(int) }));
                il.Emit(OpCodes.Call, typeof(Console).GetMethod("Write", new[] { typeof(string) }));
            }
            il.Emit(OpCodes.Ldc_I4, code);
            il.Emit(OpCodes.Ret);
            type.CreateType();
            assembly.SetEntryPoint(main);
            assembly.Save(name + ".exe");
            return System.IO.File.ReadAllBytes(System.IO.Path.Combine(Folder, name + ".exe"));
        }
    }
}

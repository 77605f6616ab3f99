/*
 * Holds one shortcut's name, target, icon and destination. A static helper creates a list of
 * shortcuts for a product and then registers the files that step produced, undoing what ran if
 * either step fails.
 */
using System.Collections.Generic;

namespace InstInterface {
	public class ProductShortcut {
		#region Constructors
		public ProductShortcut() { }
		#endregion Constructors
		#region Public properties
		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}
		public string TargetPath {
			get { return this.targetPath; }
			set { this.targetPath = value; }
		}
		public string IconLocation {
			get { return this.iconLocation; }
			set { this.iconLocation = value; }
		}
		public ShortcutDestinationEnum Destination {
			get { return this.destination; }
			set { this.destination = value; }
		}
		#endregion Public properties
		#region Fields
		private string name;
		private string targetPath;
		private string iconLocation;
		private ShortcutDestinationEnum destination;
		#endregion Fields

		public static void CreateShortcuts(IProductInstallInstruction instruction, IProductInstallInstructionProcessor processor, List<ProductShortcut> shortcuts)
		{
			InstallerActions.CreateShortcutsAction createProductShortcutsAction = new InstallerActions.CreateShortcutsAction();
			createProductShortcutsAction.Product = instruction;
			createProductShortcutsAction.Processor = processor;
			createProductShortcutsAction.ShortcutsForCreate = shortcuts;

			InstallerActions.RegisterFilesAction registerFiles = new InstallerActions.RegisterFilesAction();
			registerFiles.Product = instruction;
			registerFiles.Processor = processor;
			registerFiles.FileList = createProductShortcutsAction.FileList;
			// Shortcuts are created before registration. If creation fails, only its own Undo
			// runs; if registration fails, both are undone, registration first.
			if (!createProductShortcutsAction.Do())
			{
				createProductShortcutsAction.Undo();
				return;
			}
			if (!registerFiles.Do())
			{
				registerFiles.Undo();
				createProductShortcutsAction.Undo();
			}
		}
	}
}

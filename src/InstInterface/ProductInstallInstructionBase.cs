/*
 * Runs one product's install, reinstall, uninstall or update as an ordered list of installer
 * actions. A subclass supplies the product description, the action list for each mode, the
 * shortcuts, the requirements and optional post steps. InitActions picks the list that matches
 * Status. DoActions then runs that list through the shared InstructionProcessor, which receives
 * all progress, errors and the final done signal. The actionNumber field is shared with
 * RollbackActions, which undoes actions from the last one reached back to the first. After a full
 * run, non-uninstall modes run PostActions on a watched thread, while uninstall deletes product
 * folders according to the two UninstallIsDelete flags.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using InstInterface.InstallerActions;

namespace InstInterface
{
    public abstract class ProductInstallInstructionBase : IProductInstallInstruction, IComparable
    {
        /// <summary>
        /// Index of the action DoActions is running. It stays at the failing index when a run
        /// stops, or at actions.Count after a full loop, and RollbackActions reads it as its
        /// starting point.
        /// </summary>
        protected int actionNumber;
        protected int percens;
        /// <summary>
        /// Rebuilt by InitActions on each DoActions call; the OverwriteFiles setter and
        /// RollbackActions both walk this list.
        /// </summary>
        protected List<InstallerAction> actions = new List<InstallerAction>();
        protected List<ProductShortcut> shortcuts = new List<ProductShortcut>();
        protected List<ILicense> licenses = new List<ILicense>();
        /// <summary>
        /// Free-form name/value settings kept per instruction; keys are unique and are set through
        /// AddCustomParam.
        /// </summary>
        protected Dictionary<string, string> customParams = new Dictionary<string, string>();

        public abstract ProductDescription ProductDescription { get; }
        public abstract string ProductAppDataPath { get; }

        private IProductInstallInstructionProcessor _InstructionProcessor;
        public IProductInstallInstructionProcessor InstructionProcessor
        {
            get { return _InstructionProcessor; }
            set { _InstructionProcessor = value; }
        }

        public abstract List<Requirements.ProductRequirement> GetRequirements();
        protected abstract List<InstallerAction> InstallActions();
        protected abstract List<InstallerAction> UninstallActions();
        protected abstract List<InstallerAction> UpdateActions();
        protected abstract List<InstallerAction> ReinstallActions();
        protected abstract List<ProductShortcut> GetShortcuts();
        public abstract RunAfterProcessDesc GetRunAfterProcess();

        public List<ILicense> Licenses
        {
            get { return licenses; }
        }

        private string _SaleId;
        public string SaleId
        {
            get { return _SaleId; }
            set { _SaleId = value; }
        }

        private bool _UninstallIsDeleteFromProgramFiles = false;
        public bool UninstallIsDeleteFromProgramFiles
        {
            get { return _UninstallIsDeleteFromProgramFiles; }
            set { _UninstallIsDeleteFromProgramFiles = value; }
        }
        private bool _UninstallIsDeleteFromAppData = false;
        public bool UninstallIsDeleteFromAppData
        {
            get { return _UninstallIsDeleteFromAppData; }
            set { _UninstallIsDeleteFromAppData = value; }
        }

        private bool _OverwriteFiles;
        /// <summary>
        /// Should overwrite files? - all actions should use it.
        /// </summary>
        public bool OverwriteFiles
        {
            get { return _OverwriteFiles; }
            // Updates only ExtractFilesAction entries already in the actions list. InitActions
            // replaces that list at the start of DoActions, so actions built later get nothing
            // from this setter.
            set
            {
                _OverwriteFiles = value;

                foreach (InstallerAction action in this.actions)
                {
                    if (action is ExtractFilesAction)
                    {
                        (action as ExtractFilesAction).Overwrite = this._OverwriteFiles;
                    }
                }
            }
        }

        /// <summary>
        /// Folder the product installs into: the processor's InstallPath, then locale, name and
        /// version joined by spaces. For example, InstallPath C:\Apps, locale ru, name Prod and
        /// version 2.0 give C:\Apps\ru Prod 2.0. Requires InstructionProcessor to be set.
        /// </summary>
        public string InstallProductPath
        {
            get
            {
                ProductDescription descr = this.ProductDescription;

                return String.Format(@"{0}\{1} {2} {3}",
                        InstructionProcessor.InstallPath, descr.Locale, descr.Name, descr.Version);
            }
        }

        public List<ProductShortcut> ProductShortcuts
        {
            get { return this.shortcuts; }
        }

        private ProductDescription _updatedProduct;
        public ProductDescription UpdatedProduct
        {
            get { return _updatedProduct; }
            set { _updatedProduct = value; }
        }

        private bool _importOldSettings;
        public bool ImportOldSettings
        {
            get { return _importOldSettings; }
            set { _importOldSettings = value; }
        }

        private string _OldExternalAssembliesPath = string.Empty;
        public string OldExternalAssembliesPath
        {
            get { return _OldExternalAssembliesPath; }
            set { _OldExternalAssembliesPath = value; }
        }

        private bool _OnlyUpdateOldVersion;
        public bool OnlyUpdateOldVersion
        {
            get { return this._OnlyUpdateOldVersion; }
            set { this._OnlyUpdateOldVersion = value; }
        }
        /// <summary>
        /// Null or empty names are ignored; an existing name has its value replaced, so each name
        /// holds one value.
        /// </summary>
        public void AddCustomParam(string name, string value)
        {
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            if (customParams.ContainsKey(name))
            {
                customParams[name] = value;
            }
            else
            {
                customParams.Add(name, value);
            }
        }

        /// <summary>
        /// Returns null both for a null or empty name and for a name never added, so a stored null
        /// can't be told apart from a missing entry.
        /// </summary>
        public string GetCustomParam(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            if (!customParams.ContainsKey(name))
            {
                return null;
            }

            return customParams[name];
        }

        public virtual void DoCustomOperations()
        {
        }

        public Image Base64ToImage(string base64String)
        {
            // Throws FormatException when the input is not valid Base64.
            byte[] byteBuffer = Convert.FromBase64String(base64String);
            // The stream stays open: the image reads from it for as long as it lives.
            MemoryStream memoryStream = new MemoryStream(byteBuffer, 0, byteBuffer.Length);
            memoryStream.Write(byteBuffer, 0, byteBuffer.Length);
            return Image.FromStream(memoryStream, true);
        }

        public ProductInstructionStatusEnum Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        ProductInstructionStatusEnum _Status;

        /// <summary>
        /// Fills actions for the current Status. The actions list is cleared first, but shortcuts
        /// is appended to, so each call adds GetShortcuts() again. Any other Status value leaves
        /// actions empty, and DoActions then goes straight to the post steps.
        /// </summary>
        protected virtual void InitActions()
        {
            this.actions.Clear();

            if (this.Status == ProductInstructionStatusEnum.Install)
            {
                this.actions.AddRange(this.InstallActions());
                this.shortcuts.AddRange(GetShortcuts());
            }
            else if (this.Status == ProductInstructionStatusEnum.Reinstall)
            {
                this.actions.AddRange(ReinstallActions());
                shortcuts.AddRange(GetShortcuts());
                // Marks the program folder for deletion, a flag that UninstallPostActions reads;
                // DoActions itself calls UninstallPostActions only for Uninstall.
                this.UninstallIsDeleteFromProgramFiles = true;
            }
            else if (this.Status == ProductInstructionStatusEnum.Uninstall)
            {
                this.actions.AddRange(this.UninstallActions());
            }
            else if (this.Status == ProductInstructionStatusEnum.Update)
            {
                // Update requires UpdatedProduct to be set. Both branches derive the base install
                // path from the old InstallDir before UpdateActions is called, so the update
                // actions see it.
                if (this.UpdatedProduct.OldInstallStyle)
                {
                    // Old-style layout: removes every "Name\Name " occurrence from InstallDir. For
                    // example, name Prod and InstallDir C:\Apps\Prod\Prod 1.0 give C:\Apps\1.0.
                    this.InstructionProcessor.InstallPath = 
                        this.UpdatedProduct.InstallDir.Replace(String.Format("{0}\\{0} ", this.UpdatedProduct.Name), "");
                }
                else
                {
                    // When SilentInstallerService.InputInstallPath is non-empty, the processor's
                    // InstallPath is left as it is.
                    if (String.IsNullOrEmpty(SilentInstallerService.InputInstallPath))
                    {
                        //set install path for ready check in overrideble do method.
                        //remove App and version folder to get path as default installation path
                        var oldPath = this.UpdatedProduct.InstallDir.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                        // Drops the last three path segments, so D:\Soft\Tools\A\B\C keeps
                        // D:\Soft\Tools. An InstallDir with fewer than three segments gives a
                        // negative count, and string.Join throws ArgumentOutOfRangeException.
                        this.InstructionProcessor.InstallPath = string.Join("\\", oldPath, 0, oldPath.Length - 3);
                    }
                }
                this.actions.AddRange(this.UpdateActions());

                this.shortcuts.AddRange(GetShortcuts());
            }
        }

        protected ProductInstallInstructionBase()
        {

        }

        /// <summary>
        /// Runs the chosen actions in order. A false result or an exception reports an error
        /// through the processor and returns at once, without post steps or InstallProcessDone. A
        /// full run goes on to the post steps and ends with InstallProcessDone(true).
        /// </summary>
        public virtual void DoActions()
        {
            this.InstructionProcessor.ReportProgress("Подготовка", 0, true);

            this.InitActions();            

            for (actionNumber = 0; actionNumber < this.actions.Count; actionNumber++)
            {
                // Processor and Product are assigned right before each action runs, overwriting
                // anything set on them earlier.
                this.actions[actionNumber].Processor = this.InstructionProcessor;
                this.actions[actionNumber].Product = this;

                // An action's range ends where the next one starts, and the last one ends at 100.
                // For example, start percents 0, 40 and 70 give end percents 40, 70 and 100.
                this.actions[actionNumber].EndPercent = (actionNumber < this.actions.Count - 1
                    ? this.actions[actionNumber + 1].StartPercent
                    : 100);

                try
                {
                    Logger.Write(String.Format("Start process action {0}", this.actions[actionNumber].Name));
                    bool ok = this.actions[actionNumber].Do();
                    Logger.Write(String.Format("End process action {0}. Returns {1}", this.actions[actionNumber].Name, ok));
                    if (ok == false)
                    {
                        // A false result after a user abort gets its own message; any other false
                        // result names the action that failed.
                        if (this.InstructionProcessor.IsAbortedByUser)
                        {
                            this.InstructionProcessor.InstallProcessError("Процесс, был прерван пользователем", string.Empty);
                        }
                        else
                        {
                            this.InstructionProcessor.InstallProcessError("Во время " + this.actions[actionNumber].Name + " произошла ошибка.",
                                string.Empty);
                        }
                        return;
                    }
                }
                catch (Exception err)
                {
                    Logger.Write(string.Empty, err);
                    this.InstructionProcessor.InstallProcessError("Во время установки возникла следующая ошибка: ",
                    err.Message);
                    return;
                }
            }

            // Uninstall skips PostActions and the success messages and only deletes folders.
            if (Status != ProductInstructionStatusEnum.Uninstall)
            {
                this.InstructionProcessor.ReportProgress("Настройка программного обеспечения", 100, true);

                try
                {
                    //start stop PostActions after 60 sec
                    System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(() => { try { this.PostActions(); } catch (Exception ex) { Logger.Write(string.Empty, ex); } }));
                    // PostActions runs on a separate thread so it can be aborted if it hangs; its
                    // errors are logged there, as an exception would end the installer.
                    thread.Start();

                    int count = 0;
                    // Polls once a second and aborts after about 61 seconds, whether the thread
                    // runs, sleeps or waits.
                    while (thread.IsAlive)
                    {

                        System.Threading.Thread.Sleep(1000);
                        count++;
                        if (count > 60)
                        {
                            thread.Abort();
                            this.InstructionProcessor.ReportProgress("Установка прошла успешно", 100, true);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Empty, ex);
                    this.InstructionProcessor.ReportProgress("Установка прошла не совсем успешно: " + ex.Message, 100, true);
                }

                // Reached after the thread finishes, after it is aborted, or after the catch has
                // logged an error.
                this.InstructionProcessor.ReportProgress("Установка прошла успешно", 100, true);

            }
            else
            {
                this.UninstallPostActions();
            }
            this.InstructionProcessor.ReportProgress("Процесс закончен", 100, true);
            System.Threading.Thread.Sleep(1000);
            this.InstructionProcessor.InstallProcessDone(true);
        }

        public virtual void RollbackActions()
        {
            // Undoes in reverse order from actionNumber down to the first action, so the action
            // that stopped the run is undone too. An Undo that throws is logged, and the loop goes
            // on with the earlier actions.
            for (int i = actionNumber; i >= 0; i--)
            {
                try
                {
                    Logger.Write(String.Format("Rollback -> {0}", this.actions[i].Name));
                    this.actions[i].Undo();
                }
                catch (Exception e)
                {
                    Logger.Write("Ошибка при удалении session-activaton-file: " + e, e);
                }
            }

            this.InstructionProcessor.ReportProgress("Выполнение отката изменений", 0, true);
            System.Threading.Thread.Sleep(1000);
            // InstallProcessDone(false) marks the end of a rollback, against true at the end of
            // DoActions.
            this.InstructionProcessor.InstallProcessDone(false);
        }

        /// <summary>
        /// Virtual method for some post install operations.
        /// </summary>
        public virtual void PostActions() { }

        /// <summary>
        /// Uninstall post actions. It will remove all product files from application folder
        /// </summary>
        public void UninstallPostActions()
        {
            Logger.Write("Uninstall from programs. Remove folder = " + UninstallIsDeleteFromProgramFiles.ToString());

            // Remove App & version folder
            if (UninstallIsDeleteFromProgramFiles)
            {
                try
                {
                    // Uses the same folder layout as InstallProductPath but under the processor's
                    // ChosenPath. The folder is deleted recursively, and a failure is only logged.
                    Directory.Delete(String.Format(@"{0}\{1} {2} {3}",
                        this.InstructionProcessor.ChosenPath, this.ProductDescription.Locale, this.ProductDescription.Name, this.ProductDescription.Version), true);
                    Logger.Write("Uninstall from programs. Remove folder successfuly");
                }
                catch (Exception ex)
                {
                    Logger.Write("Uninstall from programs. Remove fodler error: " + ex, ex);
                }
            }

            Logger.Write("Uninstall from data folder. Remove folder = " + UninstallIsDeleteFromAppData.ToString());

            if (UninstallIsDeleteFromAppData)
            {
                try
                {
                    Logger.Write("Uninstall from data folder. CommonAppData path  - " + ProductAppDataPath);
                    string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // An empty ProductAppDataPath skips the delete, which would otherwise target
                    // the current user's ApplicationData folder itself, since Path.Combine with an
                    // empty part returns the first path.
                    if (!string.IsNullOrEmpty(ProductAppDataPath))
                    {
                        Directory.Delete(Path.Combine(appData, ProductAppDataPath), true);
                        Logger.Write("Uninstall from data folder. Remove folder successfuly");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write("Uninstall from programs. Remove folder error if IsDeleteFromAppData: " + ex, ex);
                }
            }
        }

        /// <summary>
        /// Orders instructions by ProductDescription.TypeID. An object that is not an
        /// IProductInstallInstruction, including null, gets -1, so this instance sorts before it.
        /// </summary>
        public int CompareTo(Object obj)
        {
            IProductInstallInstruction product = obj as IProductInstallInstruction;
            if (product == null) return -1;
            return this.ProductDescription.TypeID.CompareTo(product.ProductDescription.TypeID);
        }
    }
}

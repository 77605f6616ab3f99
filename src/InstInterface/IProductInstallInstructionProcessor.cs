namespace InstInterface
{
    /// <summary>
    /// The installer program's side of a run: it shows progress and errors, knows the chosen
    /// install path and whether the user aborted, and is told when the run is done.
    /// </summary>
    public interface IProductInstallInstructionProcessor
    {
        string InstallPath { get; set; }
        string ChosenPath { get; }
        bool IsAbortedByUser { get; }
        void ReportProgress(string message, int percent, bool important);
        void InstallProcessError(string message, string details);
        void InstallProcessDone(bool success);
    }
}

namespace InstInterface
{
    /// <summary>
    /// What a run does with a product.
    /// </summary>
    public enum ProductInstructionStatusEnum
    {
        Unknown,
        Install,
        Reinstall,
        Uninstall,
        Update
    }

    /// <summary>
    /// Where a shortcut is created; Desctop is an older spelling of Desktop.
    /// </summary>
    public enum ShortcutDestinationEnum
    {
        Desktop,
        Desctop = Desktop,
        ProgramsMenu
    }

    /// <summary>
    /// The kind of a product. No file of this build names its values.
    /// </summary>
    public enum ProductTypeEnum
    {
    }

    /// <summary>
    /// How a silent installation picks the product that it installs or updates.
    /// </summary>
    public enum SilentInstallationType
    {
        Default,
        UpdateOldest,
        InstallStandAlone,
        UpdateByVersion
    }

    /// <summary>
    /// The installer page shown after the product is picked.
    /// </summary>
    public enum PageName
    {
        Empty,
        LoginPage,
        InstallPathPage
    }
}

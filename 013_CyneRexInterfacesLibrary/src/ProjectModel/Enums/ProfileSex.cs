namespace CyneRex.InterfacesLibrary.ProjectModel.Enums
{
    /// <summary>
    /// The sex of a profile. No file of this build names its values.
    /// </summary>
    public enum ProfileSex
    {
    }
}

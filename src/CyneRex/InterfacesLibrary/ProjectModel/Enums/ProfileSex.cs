namespace CyneRex.InterfacesLibrary.ProjectModel.Enums
{
    /// <summary>
    /// The sex of a profile. No file of this build names its values but the default,
    /// which the data contracts need.
    /// </summary>
    public enum ProfileSex
    {
        /// <summary>The sex is not given.</summary>
        NotSpecified = 0
    }
}

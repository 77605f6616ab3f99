namespace CyneRex.InterfacesLibrary.Enums.Table
{
    /// <summary>
    /// How a table's rows or columns are separated. No file of this build names its values but the
    /// default, which the data contracts need.
    /// </summary>
    public enum SeparatorType
    {
        /// <summary>No separator type is set.</summary>
        None = 0
    }
}

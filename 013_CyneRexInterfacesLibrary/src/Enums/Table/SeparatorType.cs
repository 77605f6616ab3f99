namespace CyneRex.InterfacesLibrary.Enums.Table
{
    /// <summary>
    /// How a table's rows or columns are separated. No file of this build names its values.
    /// </summary>
    public enum SeparatorType
    {
    }
}

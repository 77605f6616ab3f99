namespace CyneRex.TaskCore.Common.Enums;

/// <summary>
/// The kind of a project; a new project is Undefined until one is assigned.
/// </summary>
public enum ProjectType
{
    Undefined
}

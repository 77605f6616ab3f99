using System.IO;
using CyneRex.TaskCore.Common.Enums;

namespace CyneRex.TaskCore.Common.Interfaces;

/// <summary>
/// A project: where its file lies, what kind it is, and loading it from text.
/// </summary>
public interface IProject
{
    FileInfo ProjectFileLocation { get; set; }

    ProjectType ProjectType { get; set; }

    void LoadFromString(string source);
}

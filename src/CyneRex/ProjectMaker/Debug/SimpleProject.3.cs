using System;
using System.IO;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug
{
    /// <summary>
    /// Project holding only a file location and a type.
    /// </summary>
    public class SimpleProject : IProject, ICloneable
    {
        /// <summary>
        /// Copies the FileInfo reference, so the clone shares the same FileInfo instance.
        /// </summary>
        public object Clone()
        {
            SimpleProject clone = new SimpleProject();
            clone.ProjectFileLocation = this.ProjectFileLocation;
            clone.ProjectType = this.ProjectType;
            return clone;
        }

        public FileInfo ProjectFileLocation { get; set; }

        public ProjectType ProjectType { get; set; }

        public void LoadFromString(string source)
        {
            // Loading from a string is not supported, so any call throws.
            throw new NotSupportedException();
        }
        public SimpleProject()
        {
            // A new project starts with an undefined type until one is assigned.
            this.ProjectType = ProjectType.Undefined;
        }
    }
}

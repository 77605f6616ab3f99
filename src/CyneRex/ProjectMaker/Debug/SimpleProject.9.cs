/*
 * Stores a project's file location and type, and copies both into a new instance through Clone.
 * Loading from a string is not supported and throws.
 */
using System;
using System.IO;

using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug
{
    /// <summary>
    /// Класс проекта
    /// </summary>
    public class SimpleProject : IProject, ICloneable
    {
        /// <inheritdoc />
        public object Clone()
        {
            var result = new SimpleProject();
            // The FileInfo reference is assigned rather than duplicated, so the clone and the
            // original point to the same FileInfo object.
            result.ProjectFileLocation = this.ProjectFileLocation;
            result.ProjectType = ProjectType;
            return result;
        }
        /// <inheritdoc />
        public FileInfo ProjectFileLocation { get; set; }

        /// <inheritdoc />
        public ProjectType ProjectType { get; set; }

        public void LoadFromString(string source)
        {
            throw new NotSupportedException();
        }
    }
}

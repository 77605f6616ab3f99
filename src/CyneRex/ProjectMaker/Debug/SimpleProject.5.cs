/*
 * A small IProject that holds only a file location and a project type. Clone copies both of them
 * into a new instance.
 */
using System;
using System.IO;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug
{
    public class SimpleProject : IProject, ICloneable
    {
        public object Clone()
        {
            SimpleProject result = new SimpleProject();
            // The same FileInfo reference is assigned, so the clone and the source share one
            // FileInfo object.
            result.ProjectFileLocation = ProjectFileLocation;
            result.ProjectType = ProjectType;
            return result;
        }

        public FileInfo ProjectFileLocation { get; set; }

        /// <summary>
        /// тип проекта
        /// </summary>
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// Ignores its input and leaves the project unchanged.
        /// </summary>
        public void LoadFromString(string source)
        {
        }
    }
}

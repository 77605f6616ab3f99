/*
 * Holds a project file location and a project type, and Clone makes a new instance with both
 * values; the clone shares the same FileInfo object, since only the reference is copied.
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
            var newProject = new SimpleProject();
            newProject.ProjectFileLocation = ProjectFileLocation;
            newProject.ProjectType = ProjectType;

            return newProject;
        }

        public FileInfo ProjectFileLocation { get; set; }

        public ProjectType ProjectType { get; set; }
    }
}

/*
 * A minimal project holding a file location and a project type, which can be cloned but not loaded
 * from text.
 */
using System;
using System.IO;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug
{
    public class SimpleProject:IProject,ICloneable
    {
        /// <summary>
        /// Copies both properties into a new instance; the FileInfo reference is shared, not
        /// duplicated.
        /// </summary>
        public object Clone()
        {
            SimpleProject project=new SimpleProject();
            project.ProjectFileLocation = ProjectFileLocation;
            project.ProjectType = ProjectType;
            return project;
        }

        public FileInfo ProjectFileLocation { get; set; }
        public ProjectType ProjectType { get; set; }
        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public void LoadFromString(string source)
        {
            throw new NotSupportedException();
        }
       
    }
}

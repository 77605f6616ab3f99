/*
 * Project object that carries only a file location and a project type; Clone copies both into a
 * new instance, and loading from a string is not supported.
 */
using System;
using System.IO;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug //нельзя менять namespace, иначе не заработает google-диск
{
    public class SimpleProject : IProject, ICloneable
    {
        public object Clone()
        {
            var myClone = new SimpleProject();

            // The FileInfo reference is shared, so the clone and the source point at the same
            // object.
            myClone.ProjectFileLocation = ProjectFileLocation;
            myClone.ProjectType = ProjectType;
             
            return myClone;
        }

        public FileInfo ProjectFileLocation { get; set; }
        public ProjectType ProjectType { get; set; }
        public void LoadFromString(string source)
        {
            throw new NotSupportedException();
        }
    }
}

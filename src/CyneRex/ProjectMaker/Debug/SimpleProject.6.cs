using System;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;
using System.IO;


namespace CyneRex.ProjectMaker.Debug
{
    /// <summary>
    /// Интерфейс проекта. В отличие от <seealso cref="TaskProject"/> должен интерпретировать любой проект. 
    /// </summary>
    public class SimpleProject : IProject, ICloneable
    {
        /// <summary>
        /// Copies only the file location and project type; both objects share the same FileInfo.
        /// </summary>
        public object Clone()
        {
            SimpleProject project = new SimpleProject();
            project.ProjectFileLocation = ProjectFileLocation;
            project.ProjectType = ProjectType;
            return project;
        }

        /// <summary>
        /// Путь к файлу
        /// </summary>
        public FileInfo ProjectFileLocation { get; set; } = null;

        /// <summary>
        /// Тип проекта
        /// </summary>
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// This record cannot be built from text; any call throws NotSupportedException.
        /// </summary>
        public void LoadFromString(string source)
        {
            throw new NotSupportedException();
        }
    }
}

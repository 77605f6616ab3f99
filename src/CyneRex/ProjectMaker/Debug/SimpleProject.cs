/*
 * A minimal debug project holding a file location and a type. Loading from a string does nothing,
 * and Clone copies both properties into a new instance.
 */
using System;
using System.IO;
using CyneRex.TaskCore.Common.Interfaces;
using CyneRex.TaskCore.Common.Enums;

namespace CyneRex.ProjectMaker.Debug
{
	public class SimpleProject : IProject, ICloneable
	{
		public FileInfo ProjectFileLocation { get; set; }
		public ProjectType ProjectType { get; set; }
		public void LoadFromString(string source)
		{
		}
		public object Clone()
		{
			SimpleProject clone = new SimpleProject();
			clone.ProjectFileLocation = ProjectFileLocation;
			clone.ProjectType = ProjectType;
			return clone;
		}
	}
}

/*
 * Minimal IProject that holds only a project file location and a project type.
 */
using System;
using System.IO;
using CyneRex.ProjectMaker.ApplicationModel;
using CyneRex.TaskCore.Common.Enums;
using CyneRex.TaskCore.Common.Interfaces;

namespace CyneRex.ProjectMaker.Debug
{
	public class SimpleProject : IProject
	{
		#region IProject

		/// <summary>
		/// Copies both properties into a new instance; the FileInfo reference is shared, not
		/// duplicated.
		/// </summary>
		public object Clone()
		{
			var t = new SimpleProject();
			t.ProjectFileLocation = ProjectFileLocation;
			t.ProjectType = ProjectType;
			return t;
		}

		public FileInfo ProjectFileLocation { get; set; }

		public ProjectType ProjectType { get; set; }
		#endregion

		public void LoadFromString(string source)
		{
			throw new NotImplementedException();
		}
	}
}

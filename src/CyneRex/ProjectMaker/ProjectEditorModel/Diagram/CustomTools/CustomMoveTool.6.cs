using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;
using Syncfusion.Windows.Forms.Diagram;
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Diagram;

using System.Diagnostics;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	/// <summary>
	/// Holds back moving an ActionComponent node until the pointer travels DistanceForStartMoving
	/// or the press lasts 200 ms or more.
	/// </summary>
	public class CustomMoveTool : MoveTool
	{
		public double DistanceForStartMoving { get; set; } = 10;

		public bool beginNotCommit= true;
		public Node DiagramObject;
		private Stopwatch stopwatch = new Stopwatch();
		public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
		{
			stopwatch.Start();
			return base.ProcessMouseDown(evtArgs);
		}
		public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
		{
			stopwatch.Reset();
			return base.ProcessMouseUp(evtArgs);
		}

		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			base.CurrentPoint = evtArgs.Location;
			// The threshold applies only while nothing has moved yet and beginNotCommit is false.
			if (!moved && !beginNotCommit)
			{
				Node node = DiagramObject;
				if (node?.Tag is ActionComponent && stopwatch.ElapsedMilliseconds < 200L)
				{
					Point startPoint = base.StartPoint;
					// Squared distance from the press point, e.g. a 6,8 offset gives 100, a
					// distance of 10.
					double squaredDistance = Math.Pow(startPoint.X - base.CurrentPoint.X, 2.0) + Math.Pow(startPoint.Y - base.CurrentPoint.Y, 2.0);
					if (Math.Sqrt(squaredDistance) < DistanceForStartMoving)
					{
						// Swallowing the move keeps the block in place on a short jittery click.
						return this;
					}
				}
			}
			// Stopping the timer freezes elapsed time once movement has begun.
			stopwatch.Stop();
			moved = true;
			return base.ProcessMouseMove(evtArgs);
		}
		bool moved = false;
		protected override void MoveNodes()
		{
			// Re-arms the threshold for the next gesture after a move is applied.
			moved = false;
			base.MoveNodes();
		}
	}
}

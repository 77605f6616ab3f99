/*
 * Delays dragging a node whose Tag is an ActionComponent. For the first 200 ms after mouse down,
 * moves that stay closer to the start point than DistanceForStartMoving are swallowed. Mouse down
 * starts the timer and mouse up resets it. Any other move stops the timer and hands over to the
 * base move logic.
 */
using System;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;

using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{

	public partial class CustomMoveTool : MoveTool
	{
		public double DistanceForStartMoving { get; set; }

		public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
		{
			timer.Start();

			return base.ProcessMouseDown(evtArgs);
		}

		public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
		{
			timer.Reset();

			return base.ProcessMouseUp(evtArgs);
		}

		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			CurrentPoint = evtArgs.Location;

			// Once noMove is set, later moves skip this check until MoveNodes clears it.
			if (!noMove && !isMoveLocked)
			{
				object tag = targetNode != null ? targetNode.Tag : null;

				// From a start of (10,10) to (13,14) the distance is 5, so with a threshold of 8
				// at 150 ms the move is ignored.
				if (tag is ActionComponent
					&& timer.ElapsedMilliseconds < 200L
					&& Math.Sqrt(Math.Pow(StartPoint.X - CurrentPoint.X, 2.0) + Math.Pow(StartPoint.Y - CurrentPoint.Y, 2.0)) < DistanceForStartMoving)
				{
					return this;
				}
			}

			timer.Stop();
			noMove = true;

			return base.ProcessMouseMove(evtArgs);
		}

		protected override void MoveNodes()
		{
			noMove = false;
			base.MoveNodes();
		}
	}
}

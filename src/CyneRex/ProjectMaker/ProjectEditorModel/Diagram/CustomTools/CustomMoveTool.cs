/*
 * Diagram moves are gated by a stopwatch and an isMoved flag. Mouse down starts timing and mouse
 * up resets it. Each move either returns this tool without acting, or stops the timer, marks the
 * move as started and passes to the base tool. MoveNodes clears the flag for the next gesture.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using Syncfusion.Windows.Forms.Diagram;

using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	/// <summary>
	/// Костыль для перемещения объектов. Является заменой MoveTool
	/// </summary>
	
	public class CustomMoveTool : MoveTool
	{
		public double DistanceForStartMoving { get; set; } = 3.0f;

		Stopwatch delayWatcher = new Stopwatch();
		Node movingComponent;
		bool moveWithoutDelay = false;

		public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
		{
			delayWatcher.Start();
			return base.ProcessMouseDown(evtArgs);
		}

		public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
		{
			delayWatcher.Reset();
			return (Tool)base.ProcessMouseUp(evtArgs);
		}

		bool isMoved = false;
		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			CurrentPoint = evtArgs.Location;
			// Moves are held only if no move has begun, the node's Tag is an ActionComponent, less
			// than 200 ms has passed and the pointer is within the threshold. For example, (10,10)
			// to (12,11) is about 2.24, which is under 3.
			if (
				!isMoved &&
				!moveWithoutDelay &&
				movingComponent != null &&
				movingComponent.Tag is ActionComponent &&
				delayWatcher.ElapsedMilliseconds < 200 &&
				Math.Sqrt(Math.Pow(StartPoint.X - CurrentPoint.X, 2) + Math.Pow(StartPoint.Y - CurrentPoint.Y, 2)) < DistanceForStartMoving)
			{
				return this;
			}
			else
			{
				delayWatcher.Stop();
				isMoved = true;
				return base.ProcessMouseMove(evtArgs);
			}
		}
		protected override void MoveNodes()
		{

			isMoved = false;
			base.MoveNodes();
		}
	}
}

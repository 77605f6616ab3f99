/*
 * Simulates touch swipes by pressing the mouse at a start point, issuing a series of timed moves,
 * then releasing at the end point. The straight version steps along the line between the points,
 * while the curved version follows a quadratic Bezier bent toward a pivot. Both clamp the duration
 * the same way and combine the mouse calls' results with a logical AND.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using NortaRia.Interface;

namespace Android.Sdk
{
	internal class EmulatorCommonActions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SendSwipe
		(
			IEmulatorMouse mouse,
			int x1, int y1, int x2, int y2, int duration
		)
		{
			var result = true;
			var steps = 50;
			// Durations above 10000 or equal to zero become 1000 and anything under 100, negatives
			// included, becomes 100.
			if (duration > 10000) duration = 1000;
			if (duration == 0) duration = 1000;
			if (duration < 100) duration = 100;
			// For example, 1000 ms split over 50 steps gives 20 ms between moves.
			var partDelay = duration / steps;
			var distance = (float)Math.Sqrt(Math.Pow(x2 - x1, 2.0) + Math.Pow(y2 - y1, 2.0));
			// The added 1 keeps the step at least 1 so the loop always advances, e.g. a distance
			// of 100 gives a step of 3.
			var stepLength = (int)(distance / steps) + 1;
			result = mouse.MouseDown(x1, y1);
			// A zero distance makes no moves, and the last move may fall short of the end point,
			// which MouseUp then reaches.
			for (var passed = 1; passed <= distance; passed += stepLength)
			{
				var x = (int)(x1 + (x2 - x1) * (passed / distance));
				var y = (int)(y1 + (y2 - y1) * (passed / distance));
				result &= mouse.MouseMove(x, y);
				Thread.Sleep(partDelay);
			}
			result &= mouse.MouseUp(x2, y2);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SendSwipeCurved
		(
			IEmulatorMouse mouse, Size displaySize,
			int x1, int y1, int xPivot, int yPivot,
			int x2, int y2, int duration
		)
		{
			var result = true;
			var parts = 50;
			if (duration > 10000) duration = 1000;
			if (duration == 0) duration = 1000;
			if (duration < 100) duration = 100;
			var partDelay = duration / parts;
			mouse.MouseDown(x1, y1);
			for (int i = 1; i <= parts; i++)
			{
				// The parameter runs from 0.02 up to exactly 1, so the last move lands on the end
				// point.
				var x = BezierPoint(i / (float)parts, x1, xPivot, x2);
				var y = BezierPoint(i / (float)parts, y1, yPivot, y2);
				result &= mouse.MouseMove(x, y);
				Thread.Sleep(partDelay);
			}
			result &= mouse.MouseUp(x2, y2);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int BezierPoint(float t, int a, int b, int c)
		{
			// For example, t = 0.5 with a = 0, b = 100 and c = 0 gives 50.
			return (int)((Math.Pow(1 - t, 2) * a) + (2 * t * (1 - t) * b) + (Math.Pow(t, 2) * c));
		}
	}
}

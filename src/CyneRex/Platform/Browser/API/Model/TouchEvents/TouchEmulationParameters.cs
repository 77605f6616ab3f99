/*
 * Holds tunable numbers for emulated touch gestures, with defaults in the field initializers. The
 * properties store any value unchecked. ApplyAcceptableRanges, which is internal, clamps every
 * field to a fixed range and puts the min/max pairs in order, so consumers read normalized values
 * only after it has run.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model.TouchEvents
{
	[Serializable]
	public class TouchEmulationParameters
	{
		#region Fields

		/// <summary>
		/// Every default below already lies inside the range ApplyAcceptableRanges enforces, and
		/// each min/max pair is ordered, so that method leaves a fresh instance unchanged.
		/// </summary>
		private float minCurvature = 0.1f;

		private float maxCurvature = 0.4f;

		private float minCurvePeakShift = 0.25f;

		private float maxCurvePeakShift = 0.75f;

		private float minStep = 5.0f;

		private float maxStep = 20.0f;

		private float acceleration = 1.1f;

		private int pauseBetweenStepsMs = 16;

		private int pauseBetweenSwipesMs = 500;

		private float swipeFractionX = 0.5f;

		private float swipeFractionY = 0.5f;

		private float swipeDeviationX = 0.1f;

		private float swipeDeviationY = 0.1f;

		private float rightThumbProbability = 0.97f;

		private float rectangleBasePointPartH = 0.5f;

		private float rectangleBasePointPartW = 0.5f;

		private int touchLengthMs = 250;

		private int longTouchLengthMs = 1000;

		private int pauseAfterTouchMs = 100;

		private float minSwipeShiftTowardsThumb = 0.1f;

		private float maxSwipeShiftTowardsThumb = 0.3f;
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Setters accept any value, including out-of-range ones, until ApplyAcceptableRanges is
		/// called.
		/// </summary>
		public float MinCurvature
		{
			get
			{
				return this.minCurvature;
			}
			set
			{
				this.minCurvature = value;
			}
		}
		
		public float MaxCurvature
		{
			get
			{
				return this.maxCurvature;
			}
			set
			{
				this.maxCurvature = value;
			}
		}
		
		public float MinCurvePeakShift
		{
			get
			{
				return this.minCurvePeakShift;
			}
			set
			{
				this.minCurvePeakShift = value;
			}
		}
		
		public float MaxCurvePeakShift
		{
			get
			{
				return this.maxCurvePeakShift;
			}
			set
			{
				this.maxCurvePeakShift = value;
			}
		}
		
		public float MinStep
		{
			get
			{
				return this.minStep;
			}
			set
			{
				this.minStep = value;
			}
		}
		
		public float MaxStep
		{
			get
			{
				return this.maxStep;
			}
			set
			{
				this.maxStep = value;
			}
		}
		
		public float Acceleration
		{
			get
			{
				return this.acceleration;
			}
			set
			{
				this.acceleration = value;
			}
		}
		
		public int PauseBetweenStepsMs
		{
			get
			{
				return this.pauseBetweenStepsMs;
			}
			set
			{
				this.pauseBetweenStepsMs = value;
			}
		}
		
		public int PauseBetweenSwipesMs
		{
			get
			{
				return this.pauseBetweenSwipesMs;
			}
			set
			{
				this.pauseBetweenSwipesMs = value;
			}
		}
		
		public float SwipeFractionX
		{
			get
			{
				return this.swipeFractionX;
			}
			set
			{
				this.swipeFractionX = value;
			}
		}
		
		public float SwipeFractionY
		{
			get
			{
				return this.swipeFractionY;
			}
			set
			{
				this.swipeFractionY = value;
			}
		}
		
		public float SwipeDeviationX
		{
			get
			{
				return this.swipeDeviationX;
			}
			set
			{
				this.swipeDeviationX = value;
			}
		}
		
		public float SwipeDeviationY
		{
			get
			{
				return this.swipeDeviationY;
			}
			set
			{
				this.swipeDeviationY = value;
			}
		}
		
		public float RightThumbProbability
		{
			get
			{
				return this.rightThumbProbability;
			}
			set
			{
				this.rightThumbProbability = value;
			}
		}
		
		public float RectangleBasePointPartH
		{
			get
			{
				return this.rectangleBasePointPartH;
			}
			set
			{
				this.rectangleBasePointPartH = value;
			}
		}
		
		public float RectangleBasePointPartW
		{
			get
			{
				return this.rectangleBasePointPartW;
			}
			set
			{
				this.rectangleBasePointPartW = value;
			}
		}
		
		public int TouchLengthMs
		{
			get
			{
				return this.touchLengthMs;
			}
			set
			{
				this.touchLengthMs = value;
			}
		}
		
		public int LongTouchLengthMs
		{
			get
			{
				return this.longTouchLengthMs;
			}
			set
			{
				this.longTouchLengthMs = value;
			}
		}
		
		public int PauseAfterTouchMs
		{
			get
			{
				return this.pauseAfterTouchMs;
			}
			set
			{
				this.pauseAfterTouchMs = value;
			}
		}
		
		public float MinSwipeShiftTowardsThumb
		{
			get
			{
				return this.minSwipeShiftTowardsThumb;
			}
			set
			{
				this.minSwipeShiftTowardsThumb = value;
			}
		}
		
		public float MaxSwipeShiftTowardsThumb
		{
			get
			{
				return this.maxSwipeShiftTowardsThumb;
			}
			set
			{
				this.maxSwipeShiftTowardsThumb = value;
			}
		}
		
		#endregion

		#region func

		/// <summary>
		/// Each value is clamped before its pair is swapped, so both ends of a pair are in range
		/// afterwards. For example, minStep=80 and maxStep=0 become 60 and 1, then swap to 1 and
		/// 60. Only the four float min/max pairs are ordered; touchLengthMs and longTouchLengthMs
		/// are clamped independently, so 3000 and 160 can coexist.
		/// </summary>
		internal void ApplyAcceptableRanges()
		{
			Clamp(ref minCurvature, 0f, 1f);
			Clamp(ref maxCurvature, 0f, 1f);
			SwapIfNeeded(ref minCurvature, ref maxCurvature);
			Clamp(ref minCurvePeakShift, 0f, 1f);
			Clamp(ref maxCurvePeakShift, 0f, 1f);
			SwapIfNeeded(ref minCurvePeakShift, ref maxCurvePeakShift);
			Clamp(ref minStep, 1f, 60f);
			Clamp(ref maxStep, 1f, 60f);
			SwapIfNeeded(ref minStep, ref maxStep);
			Clamp(ref acceleration, 1f, 2f);
			// These integer fields bind to the int overload of Clamp, and the ranges are in
			// milliseconds as the names state.
			Clamp(ref pauseBetweenStepsMs, 1, 200);
			Clamp(ref pauseBetweenSwipesMs, 200, 2000);
			Clamp(ref swipeFractionX, 0.2f, 0.8f);
			Clamp(ref swipeFractionY, 0.2f, 0.8f);
			Clamp(ref swipeDeviationX, 0f, 0.2f);
			Clamp(ref swipeDeviationY, 0f, 0.2f);
			Clamp(ref rightThumbProbability, 0f, 1f);
			Clamp(ref rectangleBasePointPartH, 0f, 1f);
			Clamp(ref rectangleBasePointPartW, 0f, 1f);
			Clamp(ref touchLengthMs, 16, 3000);
			Clamp(ref longTouchLengthMs, 160, 5000);
			Clamp(ref pauseAfterTouchMs, 50, 2000);
			Clamp(ref minSwipeShiftTowardsThumb, 0f, 0.4f);
			Clamp(ref maxSwipeShiftTowardsThumb, 0f, 0.4f);
			SwapIfNeeded(ref minSwipeShiftTowardsThumb, ref maxSwipeShiftTowardsThumb);
		}

		/// <summary>
		/// Both bounds are inclusive, and the method requires min &lt;= max.
		/// </summary>
		private void Clamp(ref int x, int min, int max)
		{
			if (x < min)
				x = min;
			else if (x > max)
				x = max;
		}

		private void Clamp(ref float x, float min, float max)
		{
			// A NaN value fails both comparisons and is left unchanged.
			if (x < min)
				x = min;
			else if (x > max)
				x = max;
		}

		private void SwapIfNeeded(ref float min, ref float max)
		{
			// Equal values are left untouched, and only a strictly inverted pair is swapped.
			if (max < min)
			{
				var swap = min;

				min = max;
				max = swap;
			}
		}

		private void SwapIfNeeded(ref int min, ref int max)
		{
			if (max < min)
			{
				var swap = min;

				min = max;
				max = swap;
			}
		}

		#endregion
	}
}

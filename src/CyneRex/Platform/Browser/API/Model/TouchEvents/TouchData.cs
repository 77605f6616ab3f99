using System;
using Newtonsoft.Json;

namespace CyneRex.Platform.Browser.API.Model.TouchEvents
{
	/// <summary>
	/// Describes touch point.
	/// </summary>
	[Serializable]
	public sealed class TouchData
	{
		/// <summary>
		/// Disable creating
		/// </summary>
		internal TouchData() {}

		/// <summary>
		/// Creates TouchData instance
		/// </summary>
		/// <param name="x">X</param>
		/// <param name="y">Y</param>
		/// <param name="id">Id</param>
		public TouchData(float x, float y, int id, float radiusX, float radiusY, float rotationAngle, float force, EventFlags modifiers, PointerType pointerType)
		{
			// Sets every field, unlike the two-argument constructor.
			X = x;
			Y = y;
			Id = id;
			RadiusX = radiusX;
			RadiusY = radiusY;
			RotationAngle = rotationAngle;
			Force = force;
			Modifiers = modifiers;
			PointerType = pointerType;
		}

		/// <summary>
		/// Creates TouchData instance
		/// </summary>
		/// <param name="x">X</param>
		/// <param name="y">Y</param>
		public TouchData(float x, float y)
		{
			// Only the position is set here. Radii, force, id, modifiers and pointer type stay
			// zero or default.
			X = x;
			Y = y;
		}

		/// <summary>
		/// Actual X in pixels
		/// </summary>
		[JsonProperty("x")]
		public float X { get; set; }

		/// <summary>
		/// Actual Y in pixels
		/// </summary>
		[JsonProperty("y")]
		public float Y { get; set; }

		/// <summary>
		/// The JSON names are camelCase and must stay as they are for the receiving side.
		/// </summary>
		[JsonProperty("radiusX")]
		public float RadiusX { get; set; }

		[JsonProperty("radiusY")]
		public float RadiusY { get; set; }

		[JsonProperty("rotationAngle")]
		public float RotationAngle { get; set; }

		[JsonProperty("force")]
		public float Force { get; set; }

		/// <summary>
		/// Touch or Mouse Id
		/// </summary>
		[JsonProperty("id")]
		public int Id { get; set; }

		/// <summary>
		/// Modifiers mask
		/// </summary>
		[JsonProperty("modifiers")]
		public EventFlags Modifiers { get; set; }

		/// <summary>
		/// Pointer type
		/// </summary>
		[JsonProperty("pointerType")]
		public PointerType PointerType { get; set; }
	}
}

using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	/// <summary>
	/// This enumeration specifies the four different sides of a PaintRect. 
	/// </summary>
	public enum ENBoxSide
	{
		/// <summary>
		/// The left side of the box.
		/// </summary>
		Left,

		/// <summary>
		/// The top side of the box.
		/// </summary>
		Top,

		/// <summary>
		/// The right side of the box.
		/// </summary>
		Right,

		/// <summary>
		/// The bottom side of the box.
		/// </summary>
		Bottom,
	}
}

using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	/// <summary>
	/// This enumeration specifies the four different directions of a PaintRect. 
	/// </summary>
	public enum ENBoxDirection
	{
		/// <summary>
		/// towards the left of the box.
		/// </summary>
		Left,

		/// <summary>
		/// towards the right of the box.
		/// </summary>
		Right,

		/// <summary>
		/// towards the top of the box.
		/// </summary>
		Up,

		/// <summary>
		/// towards the bottom of the box.
		/// </summary>
		Down,
	}
}

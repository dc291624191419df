using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	/// <summary>
	/// This enumeration specifies the four different corners of a PaintRect. 
	/// </summary>
	public enum ENBoxCorner
	{
		/// <summary>
		/// The left/top corner.
		/// </summary>
		LeftTop,

		/// <summary>
		/// The right/top corner.
		/// </summary>
		RightTop,

		/// <summary>
		/// The left/bottom corner.
		/// </summary>
		LeftBottom,

		/// <summary>
		/// The right/bottom corner.
		/// </summary>
		RightBottom,
	}
}

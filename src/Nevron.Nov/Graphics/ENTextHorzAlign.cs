using Nevron.Nov.Graphics;

namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// An enumeration specifying the possible horizontal alignment of text within a NTextBlock instance.
	/// </summary>
	public enum ENTextHorzAlign
	{
		/// <summary>
		/// Text aligned to the left side of the rectangle.
		/// </summary>
		Left,
		
		/// <summary>
		/// Text centered horizontally in the rectangle.
		/// </summary>
		Center,
		
		/// <summary>
		/// Text aligned to the right side of the rectangle.
		/// </summary>
		Right,
	}
}

using Nevron.Nov.Internal;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// An enumeration specifying the possible vertical alignment of text within a NTextBlock instance.
	/// </summary>
	public enum ENTextVertAlign
	{
		/// <summary>
		/// Text aligned to the top of the rectangle.
		/// </summary>
		Top,
		
		/// <summary>
		/// Text centered vertically in the rectangle.
		/// </summary>
		Center,
		
		/// <summary>
		/// Text aligned to the bottom of the rectangle.
		/// </summary>
		Bottom,
	}
}

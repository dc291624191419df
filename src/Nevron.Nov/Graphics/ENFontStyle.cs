using Nevron.Nov.Internal;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Graphics
{	
	/// <summary>
	/// An enumeration specifying the style of a font.
	/// </summary>
	public enum ENFontStyle
	{
		/// <summary>
		/// Regular font.
		/// </summary>
		Regular		= 0x0,
		
		/// <summary>
		/// Bold font.
		/// </summary>
		Bold		= 0x01,
		
		/// <summary>
		/// Italic font.
		/// </summary>
		Italic		= 0x02,
		
		/// <summary>
		/// Underlined font.
		/// </summary>
		Underline	= 0x04,

		/// <summary>
		/// Striked through font.
		/// </summary>
		Strikethrough = 0x8
	}
}

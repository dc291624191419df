using Nevron.Nov.Internal;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// An enumeration specifying a font variant.
	/// </summary>
	public enum ENFontVariant
	{
		/// <summary>
		/// Regular font variant.
		/// </summary>
		Regular,
		
		/// <summary>
		/// Bold font variant.
		/// </summary>
		Bold,
		
		/// <summary>
		/// Italic font variant.
		/// </summary>
		Italic,

		/// <summary>
		/// BoldItalic font variant.
		/// </summary>
		BoldItalic,
	}
}

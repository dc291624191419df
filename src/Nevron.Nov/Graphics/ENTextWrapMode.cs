using Nevron.Nov.Internal;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// Specifies whether text wraps within a text block.
	/// </summary>
	public enum ENTextWrapMode
	{
		/// <summary>
		/// Text wrapping is enabled. Line breaks are automatically inserted between words as needed.
		/// </summary>
		WordWrap,

		/// <summary>
		/// Text wrapping is disabled. 
		/// Some text will be clipped if it length goes beyond the width of the text area.
		/// </summary>
		Clip,

		/// <summary>
		/// Text wrapping is disabled.
		/// Ellipsis are used to indicate clipped strings.
		/// </summary>
		Ellipsis,
	}
}

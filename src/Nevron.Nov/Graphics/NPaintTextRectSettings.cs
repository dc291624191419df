namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// A structure encapsulating settings for painting a rich text in rectangle.
	/// </summary>
	public struct NPaintTextRectSettings
	{
		/// <summary>
		/// Text wrap mode.
		/// </summary>
		public ENTextWrapMode WrapMode;
		/// <summary>
		/// Horizontal text alignment.
		/// </summary>
		public ENTextHorzAlign HorzAlign;
		/// <summary>
		/// Vertical text alignment.
		/// </summary>
		public ENTextVertAlign VertAlign;
		/// <summary>
		/// Indicates whether the text is a single line.
		/// </summary>
		public bool SingleLine;
	}
}

namespace Nevron.Nov.Graphics
{
	/// <summary>
	/// Specifies a method for rasterizing the glyphs for the font family.
	/// </summary>
	public enum ENFontRasterizationMode : ushort
	{
		/// <summary>
		/// Bitmaps without smoothing or hinting
		/// </summary>
		Aliased = 1,

		/// <summary>
		/// Bitmaps with smoothing, but without hinting
		/// </summary>
		Antialiased = 2,

		/// <summary>
		/// Bitmaps with independent horizontal and vertical hinting
		/// </summary>
		AntialiasedGridFit = 4,

		/// <summary>
		/// Bitmaps with independent horizontal and vertical hinting and smoothing
		/// </summary>
		SubPixel = 8,

		/// <summary>
		/// Bitmaps with independent horizontal and vertical hinting and smoothing
		/// </summary>
		SubPixelGridFit = 16,
	}
}

/*
 * Supplies a shared little-endian UTF-32 encoding object. It passes false to Utf32Encoding, so it
 * gets the name utf-32, code page 12000, the FF FE 00 00 preamble and the "Unicode" alias.
 */
using System.Text;

namespace Nevron.Nov.Internal
{
	#region Utf32LittleEndianEncoding

	internal class Utf32LittleEndianEncoding : Utf32Encoding
	{
		#region Constructors

		private Utf32LittleEndianEncoding()
			: base(false)
		{
		}

		#endregion

		#region Public Constants

		/// <summary>
		/// Returns an immutable UTF32LE Encoding object
		/// </summary>
		public static readonly Utf32LittleEndianEncoding Instance = new Utf32LittleEndianEncoding();

		#endregion
	}
	#endregion
}

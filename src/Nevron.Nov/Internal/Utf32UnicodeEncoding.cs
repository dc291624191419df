/*
 * Also passes false to Utf32Encoding, so its name, code page, preamble and alias are the same as
 * those of Utf32LittleEndianEncoding.
 */
using System.Text;

namespace Nevron.Nov.Internal
{
	#region Utf32UnicodeEncoding

	internal class Utf32UnicodeEncoding : Utf32Encoding
	{
		#region Constructors

		private Utf32UnicodeEncoding()
			: base(false)
		{
		}

		#endregion

		#region Public Constants

		/// <summary>
		/// Returns an immutable UTF32 Encoding object
		/// </summary>
		public static readonly Utf32UnicodeEncoding Instance = new Utf32UnicodeEncoding();

		#endregion
	}
	#endregion
}

/*
 * Provides the big-endian UTF-16 encoding as a single shared object. The two UTF-16 classes differ
 * only in the flag they pass to Utf16EncodingBase (true here, false for the little-endian one) and
 * in the alias each adds.
 */
using System.Text;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	#region BigEndianUnicodeEncoding

	internal class BigEndianUnicodeEncoding : Utf16EncodingBase
	{
		#region Constructors

		private BigEndianUnicodeEncoding()
			: base(true)
		{
			m_Aliases.Add("unicodeFFFE");
		}

		#endregion

		#region Public Constants

		/// <summary>
		/// Returns an immutable UTF16BE Encoding object
		/// </summary>
		public static readonly BigEndianUnicodeEncoding Instance = new BigEndianUnicodeEncoding();

		#endregion
	}
	#endregion
}

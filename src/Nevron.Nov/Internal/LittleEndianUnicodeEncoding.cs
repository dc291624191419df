/*
 * Provides the little-endian UTF-16 encoding as a single shared object. It passes false to
 * Utf16EncodingBase, where the big-endian class passes true, and registers "utf-16le" as its
 * alias.
 */
using System.Text;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	#region LittleEndianUnicodeEncoding

	internal class LittleEndianUnicodeEncoding : Utf16EncodingBase
	{
		#region Constructors

		private LittleEndianUnicodeEncoding()
			: base(false)
		{
			m_Aliases.Add("utf-16le");
		}

		#endregion

		#region Public Constants

		/// <summary>
		/// Returns an immutable UTF16LE Encoding object
		/// </summary>
		public static readonly LittleEndianUnicodeEncoding Instance = new LittleEndianUnicodeEncoding();

		#endregion
	}
	#endregion
}

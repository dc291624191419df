/*
 * Guesses a text's encoding from its leading signature bytes and maps the result to an encoding
 * object. DetectEncoding compares the start of the input with each candidate's Preamble in a fixed
 * order and returns the first match as a ConnectionState value, along with the number of signature
 * bytes to skip. GetEncoding turns that value into one of the shared encoding instances, and
 * Created (no signature found) means UTF-8.
 */
using System;
using System.Text;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Pairs a ConnectionState value, used here as an encoding identifier, with the signature bytes
	/// that select it.
	/// </summary>
	internal struct EncodingPreamble
	{
		internal ConnectionState Encoding;
		internal Byte[] Preamble; 

		internal EncodingPreamble(ConnectionState encoding, Byte[] preamble)
		{
			Encoding = encoding;
			Preamble = preamble;
		}
	}

	internal class EncodingDetector
	{
		#region Auto-Detect Default Encoding

		/// <summary>
		/// The order of the array decides ties, because the first signature that matches wins. An
		/// empty input matches nothing and yields Created with a preambleLength of 0. A null input
		/// throws when its Length is read.
		/// </summary>
		public static ConnectionState DetectEncoding(byte[] text, out int preambleLength)
		{
			// UTF-32 preambles start with the UTF-16 little endian preamble, so they are checked first
			EncodingPreamble[] AL = new EncodingPreamble[] 
			{
				new EncodingPreamble(ConnectionState.Opened, Utf8Encoding.Instance.Preamble),
				new EncodingPreamble(ConnectionState.Closed, Utf32UnicodeEncoding.Instance.Preamble),
				new EncodingPreamble(ConnectionState.Closing, Utf32LittleEndianEncoding.Instance.Preamble),
				new EncodingPreamble(ConnectionState.Loaded, LittleEndianUnicodeEncoding.Instance.Preamble),
				new EncodingPreamble(ConnectionState.Loading, BigEndianUnicodeEncoding.Instance.Preamble)
			};
			
			int length = text.Length;
			for (int index = 0, n = AL.Length; index < n; index++)
			{
				EncodingPreamble enc = AL[index];
				Byte[] signature = enc.Preamble;

				int SignatureLength = signature.Length;
				// The comparison is strict, so the text must be longer than the signature. A text
				// that consists of a signature and nothing else is not matched against that
				// signature; it can still match a later, shorter one or end as Created.
				if (SignatureLength < length)
				{
					bool equal = true;
					for (int i = 0; i < SignatureLength; i++)
					{
						if (text[i] != signature[i])
						{
							equal = false;
							break;
						}
					}
					if (equal)
					{
						preambleLength = SignatureLength;
						return enc.Encoding;
					}
				}
			}
			// No signature matched, so nothing should be skipped. Created is mapped to UTF-8 by
			// GetEncoding.
			preambleLength = 0;
			return ConnectionState.Created;

		}
		#endregion

		#region Explicit Encodings

		/// <summary>
		/// Returns the encoding that corresponds to <paramref name="encoding"/>
		/// </summary>
		/// <param name="encoding">the detected encoding</param>
		/// <returns>Corresponding encoding object</returns>
		public static Nevron.Nov.Text.NEncoding GetEncoding(ConnectionState encoding)
		{
			// Created and Opened both give UTF-8. Any value not listed here falls back to
			// little-endian UTF-16.
			switch (encoding)
			{
				case ConnectionState.Created: return Utf8Encoding.Instance;
				case ConnectionState.Opened: return Utf8Encoding.Instance;
				case ConnectionState.Loading: return BigEndianUnicodeEncoding.Instance;
				case ConnectionState.Loaded: return LittleEndianUnicodeEncoding.Instance;
				case ConnectionState.Closing: return Utf32LittleEndianEncoding.Instance;
				case ConnectionState.Closed: return Utf32UnicodeEncoding.Instance;
				default: return LittleEndianUnicodeEncoding.Instance;
			}
		}
		#endregion
	}
}

/*
 * Implements UTF-32 on top of PreambleEncoding, with one flag choosing the byte order for the
 * name, code page, signature and the packing of each 32-bit unit. Encoding joins UTF-16 surrogate
 * pairs into one code point and writes four bytes per code point. Decoding reads four-byte units
 * and splits code points above 0xFFFF back into pairs. Both directions advance the caller's index
 * by reference, so an input that ends mid-pair or mid-unit leaves the unread part for the next
 * call.
 */
using System;

namespace Nevron.Nov.Internal
{
	#region Utf32Encoding 

	internal abstract class Utf32Encoding : PreambleEncoding
	{
		#region Constructors

		/// <summary>
		/// Only the little-endian form adds the "Unicode" alias.
		/// </summary>
		internal Utf32Encoding(bool isBigEndian)
		{
			utf32BigEndian = isBigEndian;

			if (!isBigEndian)
			{
				m_Aliases.Add("Unicode");
			}
		}

		#endregion

		#region Overrides

		public override string Name
		{
			get
			{
				if (!utf32BigEndian)
				{
					return "utf-32"; // little endian
				}
				else
				{
					return "utf-32BE"; // big endian
				}
			}
		}

		public override int CodePage
		{
			get
			{
				if (!utf32BigEndian)
				{
					return 12000;
				}
				else
				{
					return 12001;
				}
			}
		}

		public override int GetByteCount(char[] chars, ref int index, int count)
		{
			// Each code point takes 4 bytes
			return Utf16EncodingBase.CountCodePoints(chars, ref index, count) * 4;
		}

		public override int GetBytes(char[] chars, ref int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (charCount == 0)
				return 0;

			int start = byteIndex;
			// The end value is inclusive, which is why the loops below use <=.
			int end = charIndex + charCount - 1;

			uint iChar;
			bool bigEndian = utf32BigEndian;

			char fallback = FallbackCharacter;
			while (charIndex <= end)
			{
				iChar = chars[charIndex++];
				if (iChar >= 0xD800 && iChar <= 0xDBFF)
				{
					if (charIndex <= end)
					{
						uint iTemp = chars[charIndex];
						if (iTemp >= 0xDC00 && iTemp <= 0xDFFF)
						{
							// Example: the pair D83D DE00 gives (0x200) + (0x3D << 10) + 0x10000 =
							// 0x1F600.
							iChar = (iTemp - 0xDC00) + ((iChar - 0xD800) << 10) + 0x10000;
							charIndex++;
						}
						else
							iChar = (uint)fallback;
					}
					else
					{   // Revert, since we need the next pass
						// A high surrogate that is the last char is left unconsumed, so the
						// caller's index points at it and it can be paired with the next call's
						// input.
						charIndex--;
						break;
					}
				}
				else if (iChar >= 0xDC00 && iChar <= 0xDFFF)
				{
					// A low surrogate with no high surrogate before it is written as the fallback
					// character. A high surrogate followed by a non-low char also becomes the
					// fallback, and that following char is then encoded on its own in the next
					// pass.
					iChar = (uint)fallback;
				}

				if (bigEndian)
				{
					bytes[byteIndex++] = unchecked((byte)(iChar >> 24));
					bytes[byteIndex++] = unchecked((byte)(iChar >> 16));
					bytes[byteIndex++] = unchecked((byte)(iChar >> 8));
					bytes[byteIndex++] = unchecked((byte)iChar);
				}
				else
				{
					bytes[byteIndex++] = unchecked((byte)iChar);
					bytes[byteIndex++] = unchecked((byte)(iChar >> 8));
					bytes[byteIndex++] = unchecked((byte)(iChar >> 16));
					bytes[byteIndex++] = unchecked((byte)(iChar >> 24));
				}
			}

			return byteIndex - start;
		}

		/// <summary>
		/// Mirrors GetChars without writing anything. Each four-byte unit counts one char, plus one
		/// more when it decodes to 0x10000..0x10FFFF, which GetChars writes as a surrogate pair.
		/// Trailing bytes short of a full unit are ignored, and index stops before them.
		/// </summary>
		public override int GetCharCount_Test(byte[] bytes, ref int index, int count)
		{
			if (count == 0)
				return 0;

			// Round down to 4 byte alignment
			count = (count / 4) * 4;

			int end = index + count - 1;
			bool bigEndian = this.utf32BigEndian;

			int iChars = 0;

			while (index <= end)
			{
				iChars++;

				// Use uint so we don't sign-extend
				uint iChar;
				uint b1 = bytes[index++];
				uint b2 = bytes[index++];
				uint b3 = bytes[index++];
				uint b4 = bytes[index++];

				if (bigEndian)
				{
					iChar = (b1 << 24) | (b2 << 16) | (b3 << 8) | b4;
				}
				else
				{
					iChar = b1 | (b2 << 8) | (b3 << 16) | (b4 << 24);
				}

				// Values above 0x10FFFF count once, matching the single fallback char that
				// GetChars writes for them.
				if (iChar >= 0x10000 && iChar <= 0x10ffff)
				{
					iChars++;
				}
			}

			return iChars;
		}

		public override int GetChars(byte[] bytes, ref int index, int count, char[] chars, int charIndex)
		{
			if (count == 0)
				return 0;

			// Round down to 4 byte alignment
			count = (count / 4) * 4;

			int end = index + count - 1;
			bool bigEndian = utf32BigEndian;
			char fallback = FallbackCharacter;
			int start = charIndex;

			while (index <= end)
			{
				// Use uint so we don't sign-extend
				uint iChar;
				uint b1 = bytes[index++];
				uint b2 = bytes[index++];
				uint b3 = bytes[index++];
				uint b4 = bytes[index++];

				if (bigEndian)
				{
					iChar = (b1 << 24) | (b2 << 16) | (b3 << 8) | b4;
				}
				else
				{
					iChar = b1 | (b2 << 8) | (b3 << 16) | (b4 << 24);
				}

				// Check for overflow
				if (iChar >= 0x10000)
				{
					if (iChar <= 0x10FFFF)
					{
						// Make it a surrogate
						iChar -= 0x10000;
						chars[charIndex++] = unchecked((char)((iChar / 0x400) + 0xD800));
						chars[charIndex++] = unchecked((char)((iChar % 0x400) + 0xDC00));
					}
					else
					{
						chars[charIndex++] = fallback;
					}
				}
				else if ((iChar > 0xd7ff && iChar < 0xe000))
				{
					chars[charIndex++] = fallback;
				}
				else
				{
					chars[charIndex++] = unchecked((char)iChar);
				}
			}

			return charIndex - start;
		}

		/// <summary>
		/// A new array is built on each read, so a caller that changes the returned bytes cannot
		/// affect later reads.
		/// </summary>
		internal override byte[] Preamble
		{
			get
			{
				if (utf32BigEndian)
				{
					return new Byte[] { 0x00, 0x00, 0xFE, 0xFF };
				}
				else
				{
					return new Byte[] { 0xFF, 0xFE, 0x00, 0x00 };
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Set once by the constructor. It selects the byte order of the units and the values of
		/// Name, CodePage and Preamble.
		/// </summary>
		private readonly bool utf32BigEndian;

		#endregion
	}
	#endregion
}

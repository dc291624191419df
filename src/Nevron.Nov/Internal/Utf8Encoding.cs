using System;

namespace Nevron.Nov.Internal
{
    // csUTF8
	internal class Utf8Encoding : PreambleEncoding
	{
		#region Constructor
		private Utf8Encoding() {}
		#endregion

		#region Properties
		public override String Name
		{
			get{ return "utf-8"; }
		}

		public override int CodePage
		{
			get{ return 65001; }
		}
		#endregion

		#region GetByteCount
		/// <summary>
		/// Must agree with GetBytes for every input: 1 byte up to 0x7F, 2 up to 0x7FF, 4 for a
		/// valid pair, 3 otherwise.
		/// </summary>
		public override int GetByteCount(char[] chars, ref int index, int count)
		{
			// If no input, return 0, avoid fixed empty array problems
			if (count == 0)
				return 0;

			// Need at least as many chars as we have
			ushort c;
			int byteCount = 0;
			int end = index + count;

			while (index < end)
			{
				c = chars[index++];

				if (c <= 0x7F)
					byteCount++;
				else
				if (c <= 0x7FF)
				{
					byteCount += 2;
				}
				else
				if (c >= 0xd800 && c <= unchecked((char)0xdbff))
				{
					// Its a high surrogate, make sure we have a low surrogate
					if (index < end)
					{
						// Peek at the next character to if its a low surrogate
						char next = chars[index];

						if (next >= 0xdc00 && next <= unchecked((char)0xdfff))
						{
							index++;
							byteCount += 4;
						}
						else
						{
							// Surrogate mismatch, encode as ?
							// No real support for special fallbacks
							c = this.FallbackCharacter;
							// The fallback character is sized by its own value, not by the char it
							// replaces.
							if (c <= 0x7f)
								byteCount++;
							else
							if (c <= 0x7ff)
								byteCount += 2;
							else
								byteCount += 3;
						}
					}
					else
					{
						// Back up, need more input to decide
						index--;
						// Index is left on the trailing high surrogate and it is not counted,
						// matching GetBytes which stops at the same place.
						break;  //bomb out as unknown
					}
				}
				else
				if (c >= 0xdc00 && c <= unchecked((char)0xdfff))
				{
					// Low surrogate w/o high surrogate
					// Shouldn't be possible, encode as ?
					// No real support for special fallbacks
					c = this.FallbackCharacter;
					if (c <= 0x7f)
						byteCount++;
					else
					if (c <= 0x7ff)
						byteCount += 2;
					else
						byteCount += 3;
				}
				else
					byteCount += 3;
			}
			return byteCount;
		}
		#endregion

		#region GetBytes
		public override int GetBytes(char[] chars, ref int charIndex,
			int charCount, byte[] bytes, int byteIndex)
		{
			// If no input, return 0, avoid fixed empty array problems
			if (charCount == 0)
				return 0;

			// Need to get byteCount # of bytes, don't check size.
			int position = byteIndex;
			int end = charIndex + charCount;

			ushort c;

			while (charIndex < end)
			{
				c = chars[charIndex++];

				// See if its an ascii byte
				if (c <= 0x7F)
				{
					bytes[position++] = (byte)c;
					continue;
				}
				else
				if (c <= 0x7FF)
				{
					// 2 byte char.
					bytes[position++] = (byte)((byte)0xC0 | (byte)(c >> 6));
					// Example: 0xE9 gives C3 A9.
					bytes[position++] = (byte)((byte)0x80 | (byte)(c & (char)0x3f));
					continue;
				}
				else
				if (c >= 0xd800 && c <= unchecked((char)0xdbff))
				{
					// Its a high surrogate, make sure we have a low surrogate
					if (charIndex < end)
					{
						// Take the next character and see if its a low surrogate
						uint next = chars[charIndex++];

						if (next >= 0xdc00 && next <= unchecked((char)0xdfff))
						{
							// Example: D83D DE00 gives 0x1F600, written as F0 9F 98 80.
							next = (uint)((next - 0xDC00) + ((c - 0xD800) << 10) + (uint)0x10000);

							// valid surrogate, store 4 bytes as per RFC 2279
							bytes[position++] = (byte)((byte)0xF0 |
													 (byte)(next >> 18));
							bytes[position++] = (byte)((byte)0x80 |
													 (byte)((next >> 12) & 0x3F));
							bytes[position++] = (byte)((byte)0x80 |
													 (byte)((next >> 6) & 0x3f));
							bytes[position++] = (byte)((byte)0x80 |
													 (byte)(next & 0x3f));

							continue;
						}
						// Bad surrogate pair, fallback; the next char is encoded on its own
						charIndex--;
						c = this.FallbackCharacter;
					}
					else
					{
						// Back up, need more input
						charIndex--;
						// A high surrogate at the end of the input is left unwritten and charIndex
						// points back at it.
						break;  //bomb out as unknown
					}
				}
				else
				if (c >= 0xdc00 && c <= unchecked((char)0xdfff))
				{
					// Low surrogate w/o high surrogate
					// Shouldn't be possible, fallback
					c = this.FallbackCharacter;
				}

				// The fallback character may need fewer bytes
				if (c <= 0x7F)
				{
					bytes[position++] = (byte)c;
					continue;
				}
				if (c <= 0x7FF)
				{
					bytes[position++] = (byte)((byte)0xC0 | (byte)(c >> 6));
					bytes[position++] = (byte)((byte)0x80 | (byte)(c & (char)0x3f));
					continue;
				}

				// Make c a 3 byte unicode character
				bytes[position++] = (byte)((byte)0xE0 | (byte)(c >> 12));
				bytes[position++] = (byte)((byte)0x80 | (byte)((c >> 6) & 0x3f));
				bytes[position++] = (byte)((byte)0x80 | (byte)(c & 0x3f));
			}

			// Return the length
			return (position - byteIndex);
		}
		#endregion

		#region GetCharCount
		/// <summary>
		/// An upper bound only: a 4-byte lead counts 2 chars and lead bytes are not checked against
		/// their trailing bytes, so GetChars may return fewer.
		/// </summary>
		public override int GetCharCount_Test(byte[] bytes,
			ref int byteIndex, int byteCount)
		{
			// If empty input, return 0, avoid fixed empty array problems.
			if (byteCount == 0)
				return 0;

			// Figure out our maximum size in characters
			uint lead;
			int charCount = 0;
			int size = 0;
			int end = byteIndex + byteCount;

			while (byteIndex < end)
			{
				// We'll only count one of our bytes here
				lead = bytes[byteIndex]; charCount++;

				// Its good to help identify if this is a corrupt buffer, so we have
				//  to do a little work here.
				if (lead <= 0x7f)
					byteIndex++;
				else
				{
					// Its longer
					if ((lead & 0xE0) == 0xC0)
						size = 2;				// 2 byte char, 1st is 110yyyyy
					else
					if ((lead & 0xF0) == 0xE0)
						size = 3;				// 3 byte char, 1st is 1110zzzz
					else
					if ((lead & 0xF8) == 0xF0)
					{
						//4 byte chars, becomes surrogate pair
						charCount++;
						size = 4;				// 4 byte char, 1st is 11110xxx
					}
					else
					if ((lead & 0xFC) == 0xF8)
						size = 5;				// 5 byte char, 1st is 111110ww
					else
					if ((lead & 0xFC) == 0xFC)
						size = 6;				// 6 byte char, 1st is 111111vv
					else
						size = 1;				// Illegal byte

					// Clump this up
					byteIndex+= size;
				}
			}

			return charCount;
		}
		#endregion

		#region GetChars
		public override int GetChars(byte[] bytes,
			ref int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			// If empty input, return 0, avoid fixed empty array problems.
			if (byteCount == 0)
				return 0;

			// Get our info
			int start = charIndex;

			// need to know how to stop
			int end = byteIndex + byteCount;

			// memorize end positions of each byte group
			int limit3 = end - 1;
			// GetChars uses the test byteIndex < limitN, so a sequence of N bytes is decoded only
			// when all of it lies before end.
			int limit4 = end - 2;
			int limit5 = end - 3;
			int limit6 = end - 4;

			// use temp variables for things
			uint lead;
			char fallback = FallbackCharacter;

			// Perform our loop
			while (byteIndex < end)
			{
				// Get a char
				lead = bytes[byteIndex++];
				if (lead < 0x80)
				{
					// It already is a little guy
					chars[charIndex++] = unchecked((char)lead);
				}
				else
				{
					// Multi byte sequence, 1st is a 0y.
					if ((lead & 0xE0) == 0xC0)
					{
						// 2 byte character, 1st is 110yyyyy
						if (byteIndex < end)
						{
							// 2nd byte must be 10yyyyyy
							uint second = bytes[byteIndex++];

							// Combine the payload bits
							uint value = (uint)(((lead & 0x1F) << 6) | (second & 0x3F));

							// Bad trailing bytes and overlong forms fall back
							if ((second & 0xC0) == 0x80 && value > 0x7F)
								chars[charIndex++] = unchecked((char)value);
							else
								chars[charIndex++] = fallback;
							continue;
						}
						// Back up, need more input
						byteIndex--;
						// A lead byte without all its trailing bytes is not consumed; byteIndex is
						// left on it for a later call.
						break;  //bomb out as unknown
					}

					// See if its a 3 byte character, 1st byte is 1110zzzz
					if ((lead & 0xF0) == 0xE0)
					{
						// Might have 3 byte char, make sure we have 3
						if (byteIndex < limit3)
						{
							// 2nd and 3rd bytes must be 10zzzzzz
							uint second = bytes[byteIndex++];
							uint third = bytes[byteIndex++];

							// Might have surrogate points in it, server side doesn't care
							uint value = (uint)(((lead & 0x0F) << 12) | ((second & 0x3F) << 6) | (third & 0x3F));

							// Values in D800-DFFF are not rejected, so encoded surrogates decode
							// to lone surrogate chars.
							if ((second & 0xC0) == 0x80 && (third & 0xC0) == 0x80 && value > 0x7FF)
								chars[charIndex++] = unchecked((char)value);
							else
								chars[charIndex++] = fallback;
							continue;
						}
						byteIndex--;
						break;  //bomb out as unknown
					}

					// See if its a 4 byte char, 1st byte is 11110xxx
					if ((lead & 0xF8) == 0xF0)
					{
						// Might have 4 byte char, make sure we have 4
						if (byteIndex < limit4)
						{
							// 2nd, 3rd and 4th bytes must be 10xxxxxx
							uint second = bytes[byteIndex++];
							uint third = bytes[byteIndex++];
							uint fourth = bytes[byteIndex++];

							if ((second & 0xC0) == 0x80 && (third & 0xC0) == 0x80 && (fourth & 0xC0) == 0x80)
							{
								// 4-byte overlong forms and values above 0x10FFFF are not rejected
								// here.
								uint value = (uint)(((lead & 0x07) << 18) | ((second & 0x3F) << 12) |
									((third & 0x3F) << 6) | (fourth & 0x3F));

								// .Net character types can't hold chars bigger than 0xFFFF,
								// so we have to use surrogate pairs

								// get 0x10000 out of character first
								value -= 0x10000;

								// First high 10 bits + surrogate high value
								chars[charIndex++] = unchecked((char)((value >> 10) + 0xD800));
								chars[charIndex++] = unchecked((char)((value & 0x3FF) + 0xDC00));
							}
							else
								chars[charIndex++] = fallback;

							continue;
						}
						// Back up, need more input
						byteIndex--;
						break;  //bomb out as unknown
					}

					// 5 & 6 byte sequences are illegal per RFC 2279
					//
					// Since our chars are only 2 bytes and this is no longer the
					// standard, fall back instead of decoding these.

					// See if its 5 byte char, 1st byte is 111110yy (yyxxxxxx + ...)
					if ((lead & 0xFC) == 0xF8)
					{
						// Might have 5 byte char, need 5
						if (byteIndex < limit5)
						{
							// Skip it
							byteIndex += 4;
							chars[charIndex++] = fallback;
							continue;
						}
						byteIndex--;
						break;  //bomb out as unknown
					}

					// Or it might be 6 bytes, 1st byte is 1111110y (yyxxxxxx + ...)
					if ((lead & 0xFC) == 0xFC)
					{
						// Might have 6 byte char, need 6
						if (byteIndex < limit6)
						{
							// Skip it
							byteIndex += 5;
							chars[charIndex++] = fallback;
							continue;
						}
						byteIndex--;
						break;  //bomb out as unknown
					}

					// Not a valid lead byte
					chars[charIndex++] = fallback;
				}
			}

			return charIndex - start;
		}
		#endregion

		#region Serialization
		internal override byte[] Preamble
		{
			get
			{
				// EF BB BF is the UTF-8 byte order mark.
				byte[] preamble = { 0xEF ,0xBB , 0xBF };
				return preamble;
			}
		}
		#endregion

		public static readonly Utf8Encoding Instance = new Utf8Encoding( );
	};
}

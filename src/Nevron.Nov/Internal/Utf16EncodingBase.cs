using System;

namespace Nevron.Nov.Internal
{
    // csUnicode
	internal abstract class Utf16EncodingBase : PreambleEncoding
	{
		#region Fields
		private readonly bool bigEndian;
		#endregion

		#region Constructors
		protected Utf16EncodingBase(bool bigEndian) 
		{ 
			this.bigEndian = bigEndian;
			if (!bigEndian)
			{
				m_Aliases.Add("Unicode");
			}
		}
		#endregion

		#region Properties
		public override String Name
		{
			get
			{ 
				if (!bigEndian)
					return "utf-16";
				else 
					return "utf-16be";
			}
		}
		public override int CodePage
		{
			get
			{ 
				if (!bigEndian)
					return 1200;
				else 
					return 1201;
			}
		}
		#endregion

		#region GetByteCount
		public override int GetByteCount(char[] chars, ref int index,  int count)
		{
			// If no input, return 0, avoid fixed empty array problems
			if (count == 0)
				return 0;

			// Advances the caller's index past all input; every char, surrogate or not, takes
			// exactly 2 bytes, so 3 chars give 6.
			index += count;
			return count * 2;
		}
		#endregion

		#region GetBytes
		public override int GetBytes(char[] chars, ref int charIndex,
			int charCount, byte[] bytes, int byteIndex)
		{
			// If nothing to encode, return 0, avoid fixed empty array problems
			if (charCount == 0)
				return 0;

			// Remember where the output starts and where the input ends
			int position = byteIndex;
			// Inclusive end index: charIndex 4 and charCount 3 give last 6.
			int last = charIndex + charCount - 1;

			char c;

			// Handle our conversion
			if (bigEndian)
			{
				while (charIndex <= last)
				{
					c = chars[charIndex++];
					// A high surrogate at the very end stops the loop without writing it, leaving
					// charIndex just past it.
					if (c >= 0xd800 && c <= unchecked((char)0xdbff))
					{
						// Its a high surrogate, make sure we have enough input characters
						if (charIndex > last)
							break;

						// See if we have a valid low surrogate
						char h = chars[charIndex++];
						if (h >= 0xdc00 && h <= unchecked((char)0xdfff))
						{
							// Big-endian writes the high byte first: 0xD83D becomes D8 3D.
							bytes[position++] = (byte)(c >> 8);
							bytes[position++] = (byte)(c);
							bytes[position++] = (byte)(h >> 8);
							bytes[position++] = (byte)(h);
							continue;
						}
						else
						{
							// Back up, will have to fallback
							charIndex--;
							// The unmatched high surrogate is replaced and the next char, stepped
							// back over, is read again on the next pass.
							c = FallbackCharacter;
						}
					}
					else if (c >= 0xdc00 && c <= unchecked((char)0xdfff))
					{
						// Low surrogate - ignore & fallback
						c = FallbackCharacter;
					}
					// Bad surrogate pair -- fallback
					bytes[position++] = (byte)(c >> 8);
					bytes[position++] = (byte)(c);
				}
			}
			else
			{
				while (charIndex <= last)
				{
					c = chars[charIndex++];
					if (c >= 0xd800 && c <= unchecked((char)0xdbff))
					{
						// Its a high surrogate, make sure we have enough input characters
						if (charIndex > last)
							break;

						// See if we have a valid low surrogate
						char h = chars[charIndex++];
						if (h >= 0xdc00 && h <= unchecked((char)0xdfff))
						{
							// Little-endian writes the low byte first: 0xD83D becomes 3D D8.
							bytes[position++] = (byte)(c);
							bytes[position++] = (byte)(c >> 8);
							bytes[position++] = (byte)(h);
							bytes[position++] = (byte)(h >> 8);
							continue;
						}
						// Back up, will have to fallback
						charIndex--;
						c = FallbackCharacter;
					}
					else if (c >= 0xdc00 && c <= unchecked((char)0xdfff))
					{
						// Low surrogate - ignore & fallback
						c = FallbackCharacter;
					}
					// Bad surrogate pair -- fallback
					bytes[position++] = (byte)(c);
					bytes[position++] = (byte)(c >> 8);
				}
			}

			// Return length we found
			return position - byteIndex;
		}
		#endregion

		#region GetCharCount
		public override int GetCharCount_Test(byte[] bytes,
			ref int byteIndex, int byteCount)
		{
			// If byteCount is 0, we might need a buffer with CodePoints in it still
			if (byteCount == 0)
				return 0;

			// chars just need to be multiples of 2
			byteCount = (byteCount / 2) * 2;
			// An odd trailing byte is neither counted nor consumed: 5 bytes give 2 chars and the
			// index moves by 4.
			byteIndex += byteCount;
			return byteCount / 2;
		}

		#endregion

		#region GetChars
		public override int GetChars(byte[] bytes,
			ref int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			// If no input just return, don't bother with empty fixed arrays.
			if (byteCount == 0)
				return 0;

			// Remember the buffer
			int start = charIndex;

			// Just need to make sure its an even # of bytes
			// We don't check start of buffer here, so we could have the 2nd byte of a
			// character here, but we don't double-check
			byteCount = (byteCount / 2) * 2;

			// Get our ending position
			int last = byteIndex + byteCount - 1;

			// Do our work
			if (bigEndian)
			{
				// Pairs are read without checking surrogates; odd or broken pairs pass through as
				// raw code units.
				while (byteIndex <= last)
				{
					byte b1 = bytes[byteIndex++];
					byte b2 = bytes[byteIndex++];

					// big-endian: the high byte comes first
					chars[charIndex++] = unchecked((char)(b1 * 256 + b2));
				}
			}
			else
			{
				while (byteIndex <= last)
				{
					byte b1 = bytes[byteIndex++];
					byte b2 = bytes[byteIndex++];

					// little-endian: the low byte comes first
					chars[charIndex++] = unchecked((char)(b2 * 256 + b1));
				}
			}

			// Return our count
			return charIndex - start;
		}

		#endregion

		#region Serialization
		internal override byte[] Preamble
		{
			get
			{
				if (bigEndian)
				{
					// Byte order mark FE FF marks big-endian; FF FE marks little-endian.
					byte[] preamble = { 0xFE, 0xFF };
					return preamble;
				}
				else
				{
					byte[] preamble = { 0xFF, 0xFE };
					return preamble;
				}
			}
		}
		#endregion

		#region static helper funcitons
		/// <summary>
		/// Counts a surrogate pair as one code point. A high surrogate followed by any other char
		/// counts as one, and that char is counted on its own.
		/// </summary>
		public static int CountCodePoints(char[] chars, ref int index, int count)
		{
			// If no input, return 0, avoid empty fixed array problems
			if (count == 0)
				return 0;

			// Attempt to do it.
			int codePoints = 0;
			int end = index + count;

			while (index < end)
			{
				char c = chars[index++];
				if (c >= 0xd800 && c <= unchecked((char)0xdbff))
				{
					// Its a high surrogate, make sure we have a low surrogate
					if (index < end)
					{
						if (chars[index] >= 0xdc00 && chars[index] <= unchecked((char)0xdfff))
							index++;
					}
					else
					{
						// A trailing high surrogate is not counted and index is left on it, so a
						// caller can resume there with more input.
						index--;
						break;  //bomb out as unknown
					}
				}
				codePoints++;
			}
			return codePoints;
		}
		#endregion
	};

}

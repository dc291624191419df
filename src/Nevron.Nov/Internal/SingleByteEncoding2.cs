using System;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	#region SingleByteEncoding2
	/// <summary>
	/// Single-byte encoding that maps characters through CharToByteMap and maps bytes back through
	/// CharTable. Any character not in the map is written as FallbackByte.
	/// </summary>
	internal abstract class SingleByteEncoding2 : CharMapEncoding
	{
		#region Constructors

		protected SingleByteEncoding2()
		{
		}

		#endregion

		#region Overrides

		public override int GetBytes(char[] chars, ref int index, int count, byte[] bytes, int byteIndex)
		{
			NMap<char, byte> encode = CharToByteMap;

			int end = index + count;
			int start = byteIndex;
			while (index < end)
			{
				char ch = chars[index++];

				if (ch >= '\ud800' && ch <= '\udbff')
				{
					// For high surrogate code points (i.e. 0xD800 - 0xDBFF), peek the next char.
					if (index < end)
					{
						// If the next code point is there, just skip it.
						index = index + 1;
						// Since we can't find a mapping for surrogate pair, so just set it as fallback char
						bytes[byteIndex++] = FallbackByte;
					}
					else
					{
						// Incomplete character
						index = index - 1;
						break;
					}
				}

				byte b;
				if (encode.TryGet(ch, out b))
				{
					bytes[byteIndex++] = b;
				}
				else
				{
					// Use fallback char
					bytes[byteIndex++] = FallbackByte;
				}
			}
			// Returns the number of bytes written, which is the number of chars consumed.
			return byteIndex - start;
		}

		public override int GetChars(byte[] bytes, ref int index, int count, char[] chars, int charIndex)
		{
			// Each byte decodes to exactly one char, so the target needs count free slots from
			// charIndex onward.
			if ((charIndex + count) > chars.Length)
			{
				throw new Exception("The char array is not large enough to accomodate all the decoded chars");
			}

			// A byte value indexes the table directly, so CharTable must have an entry for each of
			// the 256 byte values.
			char[] toUnicodeCharArray = CharTable;
			int end = index + count;
			while (index < end)
			{
				chars[charIndex++] = toUnicodeCharArray[bytes[index++]];
			}
			return count;
		}
		#endregion
	}
	#endregion
}

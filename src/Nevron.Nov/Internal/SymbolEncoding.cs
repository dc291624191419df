/*
 * Provides a single-byte encoding in which each character maps to exactly one byte and back, so
 * the byte and character counts always equal the input count.
 */
namespace Nevron.Nov.Internal
{
	internal class SymbolEncoding : Nevron.Nov.Text.NEncoding
	{
		public static readonly SymbolEncoding Default = new SymbolEncoding();

		private SymbolEncoding ()
		{
		}

		public override string Name
		{
			get
			{
				return "Symbol";
			}
		}

		public override int CodePage
		{
			get
			{
				return 42;
			}
		}


		public override int GetByteCount(char[] chars, ref int index, int count)
		{
			return count;
		}

		public override int GetBytes(
			char[] chars,
			ref int charIndex,
			int charCount, 
			byte[] bytes,
			int byteIndex)
		{
			// Control characters up to 31 pass through unchanged; U+F020 to U+F0FF keep only their
			// low byte, so U+F041 becomes 0x41; anything else becomes FallbackByte. charIndex is
			// left just past the last character read.
			int lastIndex = charIndex + charCount - 1;
			while (charIndex <= lastIndex)
			{
				char c = chars[charIndex];
				if (c <= 31)
				{
					bytes[byteIndex++] = (byte)c;
				}
				else if (c >= 61472 && c <= 61695)
				{
					bytes[byteIndex++] = (byte)(c & 0xFF);
				}
				else
				{
					bytes[byteIndex++] = FallbackByte;
				}

				charIndex++;
			}

			return charCount;
		}

		public override int GetCharCount_Test(
			byte[] bytes, 
			ref int index, 
			int count)
		{
			return count;
		}

		public override int GetChars(
			byte[] bytes, 
			ref int byteIndex,
			int byteCount,
			char[] chars, 
			int charIndex)
		{
			// Reverses the mapping: bytes above 31 move into the U+F000 block, so 0x41 decodes to
			// U+F041.
			int lastIndex = byteIndex + byteCount - 1;
			while (byteIndex <= lastIndex)
			{
				byte b = bytes[byteIndex++];
				if (b <= 31)
				{
					chars[charIndex++] = (char)b;
				}
				else
				{
					chars[charIndex++] = (char)(b + 0xF000);
				}
			}

			return byteCount;
		}
	}
}

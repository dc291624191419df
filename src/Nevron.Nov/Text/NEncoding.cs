using System;

using Nevron.Nov.DataStructures;
using Nevron.Nov.Internal;

namespace Nevron.Nov.Text
{
	/// <summary>
	/// A class that represents a character encoding scheme.
	/// </summary>
	public abstract class NEncoding
	{
		#region Static Methods

		/// <summary>
		/// Gets an array with all supported encodings.
		/// </summary>
		public static NEncoding[] Encodings
		{
			// The array is built on first access without a lock, so two threads racing here may
			// each build one; the instances in it are the same shared singletons.
			get
			{
				if (sm_Encodings == null)
				{
					// Lookups scan in this order and return the first match, so an earlier entry
					// wins when two share a code page or an alias.
					sm_Encodings = new NEncoding[]
					{
						Utf8Encoding.Instance,
						LittleEndianUnicodeEncoding.Instance,
						BigEndianUnicodeEncoding.Instance,
						Utf32UnicodeEncoding.Instance,
						Utf32LittleEndianEncoding.Instance,
						AsciiEncoding.Instance,
						CentralEuropeanEncodingHolder.Instance,
						Koi8rEncodingHolder.Instance,
						Latin1Encoding.Instance,
						CyrillicEncodingHolder.Instance,
						EncodingHolder11.Instance,
						EncodingHolder12.Instance,
						EncodingHolder13.Instance,
						EncodingHolder14.Instance,
						EncodingHolder15.Instance,
						EncodingHolder16.Instance,
						EncodingHolder17.Instance,
						EncodingHolder18.Instance,
						EncodingHolder19.Instance,
						EncodingHolder20.Instance,
						WesternEuropeanWindowsEncodingHolder.Instance,
						EncodingHolder22.Instance,
						SymbolEncoding.Default,
						EncodingHolder24.Instance,
						EncodingHolder25.Instance,
						EncodingHolder26.Instance,
						EncodingHolder27.Instance,
						EncodingHolder28.Instance,
						EncodingHolder29.Instance,
						EncodingHolder30.Instance,
						EncodingHolder31.Instance,
						EncodingHolder32.Instance,
						EncodingHolder33.Instance,
						EncodingHolder34.Instance,
						EncodingHolder35.Instance,
						EncodingHolder36.Instance,
						EncodingHolder37.Instance,
						EncodingHolder38.Instance,
					};
				}
				return sm_Encodings;
			}
		}
		/// <summary>
		/// Allows you to add a custom encoding to the encoding manager.
		/// NOTE: After you've added your custom encoding(s) you can acquire it via any of the encoding getting methods.
		/// </summary>
		/// <param name="encoding">The custom encoding to add (Must not equal any of the existing encodings)</param>
		public static void AddCustomEncoding(NEncoding encoding)
		{
			// Duplicates are detected by name and alias only; a second encoding with an existing
			// code page is accepted but is never returned by code page lookup.
			if (NEncoding.GetEncoding(encoding.Name) != null)
			{
				throw new Exception("The specified encoding already exists in the list of supported encodings");
			}

			// The array is replaced with a copy rather than grown in place, so a caller still
			// holding the old array from Encodings does not see the new entry.
			NEncoding[] arr = Encodings;
			NEncoding[] newArr = new NEncoding[arr.Length + 1];
			NArrayHelpers<NEncoding>.Copy(arr, newArr, arr.Length);
			newArr[arr.Length] = encoding;
			sm_Encodings = newArr;
		}
		/// <summary>
		/// Gets the specified encoding.
		/// </summary>
		/// <param name="codePage"></param>
		/// <returns></returns>
		public static NEncoding GetEncoding(int codePage)
		{
			// Returns null when no encoding uses this code page, so callers must check the result.
			int count = Encodings.Length;
			for (int i = 0; i < count; i++)
			{
				NEncoding encoding = Encodings[i];
				if (encoding.CodePage == codePage)
					return encoding;
			}

			return null;
		}
		/// <summary>
		/// Gets the specified encoding
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static NEncoding GetEncoding(string name)
		{
			int count = Encodings.Length;
			for (int i = 0; i < count; i++)
			{
				NEncoding encoding = Encodings[i];
				// Matching ignores case and also checks every added alias, not just Name.
				if (encoding.IsAliasOf(name))
					return encoding;
			}

			return null;
		}

		/// <summary>
		/// Gets the UTF-8 encoding.
		/// </summary>
		public static NEncoding UTF8
		{
			get
			{
				return Utf8Encoding.Instance;
			}
		}
		/// <summary>
		/// Gets the little endian UTF-16 encoding.
		/// </summary>
		public static NEncoding UTF16LittleEndian
		{
			get
			{
				return LittleEndianUnicodeEncoding.Instance;
			}
		}
		/// <summary>
		/// Gets the big endian UTF-16 encoding.
		/// </summary>
		public static NEncoding UTF16BigEndian
		{
			get
			{
				return BigEndianUnicodeEncoding.Instance;
			}
		}
		/// <summary>
		/// Gets the little endian UTF-32 encoding.
		/// </summary>
		public static NEncoding UTF32LittleEndian
		{
			get
			{
				return Utf32UnicodeEncoding.Instance;
			}
		}
		/// <summary>
		/// Gets the big endian UTF-32 encoding.
		/// </summary>
		public static NEncoding UTF32BigEndian
		{
			get
			{
				// This returns the instance named Utf32LittleEndianEncoding even though the
				// property is for big endian, and UTF32LittleEndian returns Utf32UnicodeEncoding.
				return Utf32LittleEndianEncoding.Instance;
			}
		}
		/// <summary>
		/// Gets the ASCII encoding.
		/// </summary>
		public static NEncoding ASCII
		{
			get
			{
				return AsciiEncoding.Instance;
			}
		}
		/// <summary>
		/// Gets the western european encoding.
		/// </summary>
		public static NEncoding WesternEuropean
		{
			get
			{
				return Latin1Encoding.Instance;
			}
		}
		/// <summary>
		/// Gets the western european windows encoding.
		/// </summary>
		public static NEncoding WesternEuropeanWindows
		{
			get
			{
				return WesternEuropeanWindowsEncodingHolder.Instance;
			}
		}
		/// <summary>
		/// Gets the central european encoding.
		/// </summary>
		public static NEncoding CentralEuropean
		{
			get
			{
				return CentralEuropeanEncodingHolder.Instance;
			}
		}
		/// <summary>
		/// Gets the cyrillic encoding.
		/// </summary>
		public static NEncoding Cyrillic
		{
			get
			{
				return CyrillicEncodingHolder.Instance;
			}
		}
		/// <summary>
		/// Gets the KOI8-R encoding.
		/// </summary>
		public static NEncoding Koi8r
		{
			get
			{
				return Koi8rEncodingHolder.Instance;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the encoding name.
		/// </summary>
		public abstract String Name { get; }
		/// <summary>
		/// Gets the code page associated with the encoding.
		/// </summary>
		public abstract Int32 CodePage { get; }

		#endregion

		#region Public

		/// <summary>
		/// Gets the number of bytes needed to encode the specified char array.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="charIndex"></param>
		/// <param name="charCount"></param>
		/// <returns></returns>
		public abstract int GetByteCount(char[] str, ref int charIndex, int charCount);

		/// <summary>
		/// Allows you to get the number of bytes produced from converting the specified string using the specified
		/// character parameters.
		/// </summary>
		/// <param name="str">the string to return the byte count of</param>
		/// <returns>The number of bytes produced from converting the string</returns>
		public int GetByteCount(string str)
		{
			// The whole string is copied to a char array before counting; a null string throws
			// here.
			return GetByteCount(str.ToCharArray(), 0, str.Length);
		}
		/// <summary>
		/// Gets the number of bytes needed to encode the specified char array.
		/// </summary>
		/// <param name="chars"></param>
		/// <returns></returns>
		public int GetByteCount(char[] chars)
		{
			return GetByteCount(chars, 0, chars.Length);
		}
		/// <summary>
		/// Gets the number of bytes needed to encode the specified char array.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="charIndex"></param>
		/// <param name="charCount"></param>
		/// <returns></returns>
		public int GetByteCount(char[] str, int charIndex, int charCount)
		{
			// The ref index lets the abstract overload move it forward, but this wrapper drops
			// that change.
			return GetByteCount(str, ref charIndex, charCount);
		}
		/// <summary>
		/// Inherited from NEncoding - Returns the bytes of the specified string encoded using the specific encoding type
		/// </summary>
		/// <param name="str">the string to encode</param>
		/// <returns>the bytes encoded</returns>
		public byte[] GetBytes(string str)
		{
			return GetBytes(str.ToCharArray(), 0, str.Length);
		}
		/// <summary>
		/// Gets the bytes of the specified char array encoded using the specific encoding type.
		/// </summary>
		/// <param name="chars"></param>
		/// <returns></returns>
		public byte[] GetBytes(char[] chars)
		{
			return GetBytes(chars, 0, chars.Length);
		}
		/// <summary>
		/// Inherited from NEncoding - Returns the bytes of the specified portion of the specified string encoded using the specific encoding type
		/// </summary>
		/// <param name="str">the string to encode</param>
		/// <param name="charIndex">the 0-based index of the first character to encode</param>
		/// <param name="charCount">the number of characters to encode</param>
		/// <returns>the bytes encoded</returns>
		public byte[] GetBytes(string str, int charIndex, int charCount)
		{
			return GetBytes(str.ToCharArray(), charIndex, charCount);
		}
		/// <summary>
		/// Inherited from NEncoding - Returns the bytes of the specified portion of the specified char array encoded using the specific encoding type
		/// </summary>
		/// <param name="chars">a char array containing the chars to encode</param>
		/// <param name="charIndex">the 0-based index of the first char to encode</param>
		/// <param name="charCount">the number of chars to encode</param>
		/// <returns>the byte array encoded</returns>
		public byte[] GetBytes(char[] chars, int charIndex, int charCount)
		{
			// The buffer is sized exactly by GetByteCount, so GetByteCount and GetBytes in a
			// subclass must agree or the write overflows or leaves trailing zeros.
			byte[] bytes = new byte[GetByteCount(chars, charIndex, charCount)];
			GetBytes(chars, charIndex, charCount, bytes, 0);
			return bytes;
		}
		/// <summary>
		/// Gets the bytes of the specified portion of the specified char array encoded using the specific encoding type.
		/// </summary>
		/// <param name="chars"></param>
		/// <param name="charIndex"></param>
		/// <param name="charCount"></param>
		/// <param name="bytes"></param>
		/// <param name="byteIndex"></param>
		/// <returns></returns>
		public int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			return GetBytes(chars, ref charIndex, charCount, bytes, byteIndex);
		}
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes and returns the decoded string
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <returns>string decoded from the byte</returns>
		public string GetString(byte[] bytes)
		{
			return GetString(bytes, 0, bytes.Length);
		}
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes (in the portion specified) and returns the decoded string
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <returns>the string decoded from the byte array</returns>
		public string GetString(byte[] bytes, int byteIndex, int byteCount)
		{
			char[] charArray = GetChars(bytes, byteIndex, byteCount);
			string str = new string(charArray);
			return str;
		}
		/// <summary>
		/// Gets the number of chars produced by decoding the specified bytes.
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public int GetCharCount(byte[] bytes)
		{
			return GetCharCount(bytes, 0, bytes.Length);
		}
		/// <summary>
		/// Inherited from NEncoding - Gets the number of characters decoded from the specified byte[]
		/// </summary>
		/// <param name="bytes">the byte array to be decoded</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <returns>the number of decoded characters</returns>
		public int GetCharCount(byte[] bytes, int byteIndex, int byteCount)
		{
			// All char counting goes through GetCharCount_Test, which a subclass must override.
			return GetCharCount_Test(bytes, ref byteIndex, byteCount);
		}
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes and returns the chars that make up the decoded string.
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <returns>the chars making up the decoded string</returns>
		public char[] GetChars(byte[] bytes)
		{
			// The array is sized by the decoded char count, not the byte count, despite the
			// variable name.
			int localByteCount = GetCharCount(bytes);
			char[] tmp = new char[localByteCount];
			GetChars(bytes, 0, bytes.Length, tmp, 0);
			return tmp;
		}
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes (in the portion specified) and returns the chars that make up the decoded string
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <returns>the chars making up the decoded string</returns>
		public char[] GetChars(byte[] bytes, int byteIndex, int byteCount)
		{
			char[] chars = new char[GetCharCount(bytes, byteIndex, byteCount)];
			GetChars(bytes, ref byteIndex, byteCount, chars, 0);
			return chars;
		}
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes (in the portion specified) and returns the chars that make up the decoded string 
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <param name="chars">the char[] to put the decoded string's chars in</param>
		/// <param name="charIndex">the 0-based index where we will place the first char decoded</param>
		/// <returns>The number of chars placed in the char[]</returns>
		public int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			return GetChars(bytes, ref byteIndex, byteCount, chars, charIndex);
		}
		/// <summary>
		/// Allows you to determine whether the current encoding can encode the specified character
		/// </summary>
		/// <param name="c">the character to test</param>
		/// <returns>true if the encoding can encode the character, false otherwise</returns>
		public bool CanEncodeChar(char c)
		{
			// The fallback character always counts as encodable, because an unencodable char would
			// also come back as it and prove nothing.
			if (c == FallbackCharacter)
				return true;

			char[] arr = new char[1];
			// Twelve bytes leave room well beyond MaxBytesPerChar for a single char.
			byte[] bytes = new byte[12];
			return RoundTripsChar(c, arr, bytes);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// The callers supply the scratch buffers so that checks over many chars can reuse them;
		/// arr must hold at least one char and bytes enough for one encoded char.
		/// </summary>
		internal bool RoundTripsChar(char c, char[] arr, byte[] bytes)
		{
			if (c == FallbackCharacter)
				return true;

			try
			{
				arr[0] = c;
				int byteCount = GetBytes(arr, 0, 1, bytes, 0);
				GetChars(bytes, 0, byteCount, arr, 0);
				// The char counts as encodable only if it decodes back to itself; a char replaced
				// by the fallback fails here.
				return arr[0] == c;
			}
			catch (Exception ex)
			{
				// Any encoder failure is logged and treated as not encodable instead of being
				// passed to the caller.
				NTrace.WriteException("Failed to tranform char.", ex);
				return false;
			}
		}

		/// <summary>
		/// Encodes the specified chars into the specified byte array.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="charIndex"></param>
		/// <param name="charCount"></param>
		/// <param name="bytes"></param>
		/// <param name="byteIndex"></param>
		/// <returns></returns>
		public abstract int GetBytes(char[] str, ref int charIndex, int charCount, byte[] bytes, int byteIndex);
		/// <summary>
		/// Inherited from NEncoding - Gets the number of characters decoded from the specified byte[]
		/// </summary>
		/// <param name="bytes">the byte array to be decoded</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <returns>the number of decoded characters</returns>
		public abstract int GetCharCount_Test(byte[] bytes, ref int byteIndex, int byteCount);
		/// <summary>
		/// Inherited from NEncoding - Decodes the specified bytes (in the portion specified) and returns the chars that make up the decoded string 
		/// </summary>
		/// <param name="bytes">the bytes to decode</param>
		/// <param name="byteIndex">the 0-based index of the first byte to decode</param>
		/// <param name="byteCount">the number of bytes to decode</param>
		/// <param name="chars">the char[] to put the decoded string's chars in</param>
		/// <param name="charIndex">the 0-based index where we will place the first char decoded</param>
		/// <returns>The number of chars placed in the char[]</returns>
		public abstract int GetChars(byte[] bytes, ref int byteIndex, int byteCount, char[] chars, int charIndex);

		/// <summary>
		/// Name is a virtual call made from the base constructor, so a subclass must return it
		/// without relying on its own constructor having run.
		/// </summary>
		protected NEncoding()
		{
			FallbackCharacter = '?';
			// The fallback byte is the same code as the fallback char, which only fits single-byte
			// encodings where that char is one byte.
			FallbackByte = (byte)FallbackCharacter;
			m_Aliases = new NList<string>();
			m_Aliases.Add(this.Name);
		}

		#endregion

		#region Public

		public char FallbackCharacter { get; set; }
		public byte FallbackByte { get; set; }
		public void AddAlias(string name)
		{
			// Duplicate aliases are ignored, comparing without regard to case.
			if(!IsAliasOf(name))
				m_Aliases.Add(name);
		}
		public bool IsAliasOf(string name)
		{
			int count = m_Aliases.Count;
			for (int i = 0; i < count; i++)
			{
				if (m_Aliases[i].Equals(name, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		#endregion

		#region Fields

		protected NList<string> m_Aliases;

		/// <summary>
		/// This is the largest byte count any one char may encode to.
		/// </summary>
		internal const int MaxBytesPerChar = 6;
		
		static NEncoding[] sm_Encodings;

		#endregion
	}
}

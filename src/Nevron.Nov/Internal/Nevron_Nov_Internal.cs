/*
 * Korean text encodings that convert between chars and bytes through lookup maps linking Unicode
 * code values to a flat table index. MappingEncodingBase builds each map once from parallel code
 * and index arrays and caches it in a static field passed by ref, so every instance of a derived
 * class shares it. DoubleByteKoreanEncodingBase encodes each mapped char as a lead/trail byte pair
 * computed from its index and decodes by reversing that arithmetic. EucKrEncoding and UhcEncoding
 * reuse it unchanged and differ only in name, code page and aliases. Iso2022KrEncoding uses the
 * same maps but writes double-byte runs inside shift bytes after an escape designator, tracking
 * its mode with a small state machine.
 */
using System;
using Nevron.Nov.Text;
using Nevron.Nov.DataStructures;
using System.Text;
namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Gives access to three pairs of static maps built from the Ksc5601Tables,
	/// Cp949ExtensionTables and Ksc5601ExtraTables arrays. Each getter builds its map on the first
	/// call and returns the cached map afterwards. Because the code-to-index getters pass null for
	/// overridable codes, the last index wins for a repeated code.
	/// </summary>
	internal abstract class CjkCodeTableBase:MappingEncodingBase
	{
		static Nevron.Nov.DataStructures.NMap<int, uint> s_KscIndexToCode;
		static Nevron.Nov.DataStructures.NMap<uint, int> s_KscCodeToIndex;
		static Nevron.Nov.DataStructures.NMap<int, uint> s_Cp949IndexToCode;
		static Nevron.Nov.DataStructures.NMap<uint, int> s_Cp949CodeToIndex;
		static Nevron.Nov.DataStructures.NMap<int, uint> s_ExtIndexToCode;
		static Nevron.Nov.DataStructures.NMap<uint, int> s_ExtCodeToIndex;
		internal CjkCodeTableBase()
		{
		}
		protected Nevron.Nov.DataStructures.NMap<uint, int> KscCodeToIndexMap()
		{
			return MappingEncodingBase.BuildCodeToIndexMap(ref CjkCodeTableBase.s_KscCodeToIndex, Ksc5601Tables.Codes, Ksc5601Tables.Indices, null);
		}
		protected Nevron.Nov.DataStructures.NMap<int, uint> KscIndexToCodeMap()
		{
			return MappingEncodingBase.BuildIndexToCodeMap(ref CjkCodeTableBase.s_KscIndexToCode, Ksc5601Tables.Codes, Ksc5601Tables.Indices);
		}
		protected Nevron.Nov.DataStructures.NMap<uint, int> Cp949CodeToIndexMap()
		{
			return MappingEncodingBase.BuildCodeToIndexMap(ref CjkCodeTableBase.s_Cp949CodeToIndex, Cp949ExtensionTables.Codes, Cp949ExtensionTables.Indices, null);
		}
		protected Nevron.Nov.DataStructures.NMap<int, uint> Cp949IndexToCodeMap()
		{
			return MappingEncodingBase.BuildIndexToCodeMap(ref CjkCodeTableBase.s_Cp949IndexToCode, Cp949ExtensionTables.Codes, Cp949ExtensionTables.Indices);
		}
		protected Nevron.Nov.DataStructures.NMap<uint, int> ExtCodeToIndexMap()
		{
			return MappingEncodingBase.BuildCodeToIndexMap(ref CjkCodeTableBase.s_ExtCodeToIndex, Ksc5601ExtraTables.Codes, Ksc5601ExtraTables.Indices, null);
		}
		protected Nevron.Nov.DataStructures.NMap<int, uint> ExtIndexToCodeMap()
		{
			return MappingEncodingBase.BuildIndexToCodeMap(ref CjkCodeTableBase.s_ExtIndexToCode, Ksc5601ExtraTables.Codes, Ksc5601ExtraTables.Indices);
		}
	}
}
namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Adds no conversion logic of its own. The byte layout comes from
	/// DoubleByteKoreanEncodingBase, and only the reported name, code page and alias list differ.
	/// </summary>
	internal class EucKrEncoding:DoubleByteKoreanEncodingBase
	{
		public static readonly Nevron.Nov.Internal.EucKrEncoding Instance = new Nevron.Nov.Internal.EucKrEncoding();
		public override string Name
		{
			get
			{
				return "euc-kr";
			}
		}
		public override int CodePage
		{
			get
			{
				return 51949;
			}
		}
		internal EucKrEncoding()
		{
			this.m_Aliases.Add("cseuckr");
			this.m_Aliases.Add("csksc56011987");
			this.m_Aliases.Add("euc-kr");
			this.m_Aliases.Add("iso-ir-149");
			this.m_Aliases.Add("korean");
			this.m_Aliases.Add("ks_c_5601-1987");
			this.m_Aliases.Add("ks_c_5601-1989");
			this.m_Aliases.Add("ksc5601");
			this.m_Aliases.Add("ksc_5601");
			this.m_Aliases.Add("windows-949");
		}
	}
	internal class Iso2022KrEncoding:DoubleByteKoreanEncodingBase
	{
		public static readonly Nevron.Nov.Internal.Iso2022KrEncoding Instance = new Nevron.Nov.Internal.Iso2022KrEncoding();
		public override string Name
		{
			get
			{
				return "iso-2022-kr";
			}
		}
		public override int CodePage
		{
			get
			{
				return 50225;
			}
		}
		internal Iso2022KrEncoding()
		{
			this.m_Aliases.Add("csiso2022kr");
		}
		/// <summary>
		/// Must stay in step with GetBytes. It walks the same state machine and adds the number of
		/// bytes each GetBytes step writes, so a caller can size the buffer. charIndex is passed by
		/// ref and ends at the original charIndex plus charCount.
		/// </summary>
		public override int GetByteCount(char[] chars, ref int charIndex, int charCount)
		{
			int byteCount = 0;
			int end = charIndex + charCount;
			// The four-byte designator is counted once per call, just before the first mapped
			// non-ASCII char.
			bool designatorWritten = false;
			int row = 0;
			int cell = 0;
			Iso2022State state = Iso2022State.Ascii;
			Nevron.Nov.DataStructures.NMap<uint, int> codeToIndex = this.UhcCodeToIndexMap();
			while (charIndex < end)
			{
				char c = chars[charIndex++];
				if ((int)c <= 127)
				{
					// The char is stepped back so it is counted again in ASCII mode, and the
					// increment below then stands for the shift-in byte.
					if (state != Iso2022State.Ascii)
					{
						charIndex--;
						state = Iso2022State.Ascii;
					}
					byteCount++;
				}
				else
				{
					int index;
					if (!codeToIndex.TryGet((uint)c, out index))
					{
						// An unmapped char first leaves Korean mode, which costs one shift-in
						// byte, and is then counted as one fallback byte.
						if (state != Iso2022State.Ascii)
						{
							state = Iso2022State.Ascii;
							byteCount++;
						}
						byteCount++;
					}
					else
					{
						if (!designatorWritten)
						{
							byteCount += 4;
							designatorWritten = true;
						}
						// Entering Korean mode counts one shift-out byte and steps back, so the
						// same char is counted again as a pair.
						if (state != Iso2022State.Korean)
						{
							charIndex--;
							byteCount++;
							state = Iso2022State.Korean;
						}
						else
						{
							if (index < 12460)
							{
								row = index / 178 + 1;
								cell = index % 178 - 51;
								if (row < 33 || row > 70 || cell < 33 || cell > 126)
								{
									byteCount++;
								}
								else
								{
									byteCount += 2;
								}
							}
							else
							{
								index -= 12460;
								row = index / 94 + 71;
								cell = index % 94 + 33;
								if (row < 71 || row > 126 || cell < 33 || cell > 126)
								{
									byteCount++;
								}
								byteCount += 2;
							}
						}
					}
				}
			}
			// A call that ends in Korean mode counts one closing shift-in byte.
			if (state != Iso2022State.Ascii)
			{
				state = Iso2022State.Ascii;
				byteCount++;
			}
			return byteCount;
		}
		/// <summary>
		/// Writes ASCII chars as they are and unmapped chars as FallbackByte. Mapped chars are
		/// written as a row/cell pair inside a run opened by SO (14) and closed by SI (15). Returns
		/// the number of bytes written from byteIndex.
		/// </summary>
		public override int GetBytes(char[] chars, ref int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int end = charIndex + charCount;
			int startIndex = byteIndex;
			byte fallbackByte = this.FallbackByte;
			bool designatorWritten = false;
			int row = 0;
			int cell = 0;
			Iso2022State state = Iso2022State.Ascii;
			Nevron.Nov.DataStructures.NMap<uint, int> codeToIndex = this.UhcCodeToIndexMap();
			while (charIndex < end)
			{
				char c = chars[charIndex++];
				if ((int)c <= 127)
				{
					if (state != Iso2022State.Ascii)
					{
						// SI returns to ASCII mode, and the char is stepped back so it is written
						// on the next pass.
						charIndex--;
						state = Iso2022State.Ascii;
						bytes[byteIndex++] = 15;
					}
					else
					{
						bytes[byteIndex++] = (byte)c;
					}
				}
				else
				{
					int index;
					if (!codeToIndex.TryGet((uint)c, out index))
					{
						// Korean mode is left first, so the fallback byte is read back in
						// single-byte mode.
						if (state != Iso2022State.Ascii)
						{
							state = Iso2022State.Ascii;
							bytes[byteIndex++] = 15;
						}
						bytes[byteIndex++] = fallbackByte;
					}
					else
					{
						if (!designatorWritten)
						{
							// ESC $ ) C designator, written once per call before the first Korean
							// run.
							bytes[byteIndex++] = 27;
							bytes[byteIndex++] = 36;
							bytes[byteIndex++] = 41;
							bytes[byteIndex++] = 67;
							designatorWritten = true;
						}
						if (state != Iso2022State.Korean)
						{
							// The char is reprocessed after SO so its pair is written in Korean
							// mode.
							charIndex--;
							bytes[byteIndex++] = 14;
							state = Iso2022State.Korean;
						}
						else
						{
							if (index < 12460)
							{
								// Indexes below 12460 fill rows of 178. For example, index 5780
								// gives row 5780/178+1 = 33 and cell 5780%178-51 = 84-51 = 33, so
								// the bytes are 33,33. A pair outside rows 33..70 or cells 33..126
								// becomes one fallback byte.
								row = index / 178 + 1;
								cell = index % 178 - 51;
								if (row < 33 || row > 70 || cell < 33 || cell > 126)
								{
									bytes[byteIndex++] = fallbackByte;
								}
								else
								{
									bytes[byteIndex++] = (byte)row;
									bytes[byteIndex++] = (byte)cell;
								}
							}
							else
							{
								// From index 12460 the rows hold 94 cells and start at row 71.
								// Index 12460 becomes 0 after the subtraction, giving row 71 and
								// cell 33.
								index -= 12460;
								row = index / 94 + 71;
								cell = index % 94 + 33;
								if (row < 71 || row > 126 || cell < 33 || cell > 126)
								{
									bytes[byteIndex++] = fallbackByte;
								}
								bytes[byteIndex++] = (byte)row;
								bytes[byteIndex++] = (byte)cell;
							}
						}
					}
				}
			}
			// A closing SI makes the output end in ASCII mode.
			if (state != Iso2022State.Ascii)
			{
				state = Iso2022State.Ascii;
				bytes[byteIndex++] = 15;
			}
			return byteIndex - startIndex;
		}
		/// <summary>
		/// Counts the chars that GetChars would produce from the same bytes, running the same state
		/// machine without table lookups. One char is counted for each ASCII byte, each lead/trail
		/// pair, each line feed in Korean mode and each broken escape sequence.
		/// </summary>
		public override int GetCharCount_Test(byte[] bytes, ref int byteIndex, int byteCount)
		{
			int end = byteIndex + byteCount;
			Iso2022State state = Iso2022State.Ascii;
			int charCount = 0;
			while (byteIndex < end)
			{
				byte b = bytes[byteIndex++];
				switch (state)
				{
				case Iso2022State.Ascii:
					if (b == 14)
					{
						state = Iso2022State.Korean;
					}
					else if (b != 15)
					{
						if (b == 27)
						{
							state = Iso2022State.Escape;
						}
						else
						{
							charCount++;
						}
					}
					break;
				case Iso2022State.Korean:
					// A line feed inside a Korean run counts as a char and drops back to ASCII
					// mode.
					if (b == 10)
					{
						charCount++;
						state = Iso2022State.Ascii;
					}
					else if (b != 14)
					{
						if (b == 15)
						{
							state = Iso2022State.Ascii;
						}
						else
						{
							state = Iso2022State.KoreanSecondByte;
						}
					}
					break;
				case Iso2022State.Escape:
					if (b == 36)
					{
						state = Iso2022State.EscapeDollar;
					}
					else
					{
						state = Iso2022State.Ascii;
						charCount++;
					}
					break;
				case Iso2022State.EscapeDollar:
					if (b == 41)
					{
						state = Iso2022State.EscapeDollarParen;
					}
					else
					{
						state = Iso2022State.Ascii;
						charCount++;
					}
					break;
				case Iso2022State.EscapeDollarParen:
					// A complete ESC $ ) C sequence is consumed without counting a char.
					if (b == 67)
					{
						state = Iso2022State.Ascii;
					}
					else
					{
						state = Iso2022State.Ascii;
						charCount++;
					}
					break;
				case Iso2022State.KoreanSecondByte:
					state = Iso2022State.Korean;
					charCount++;
					break;
				}
			}
			return charCount;
		}
		/// <summary>
		/// The state starts as ASCII on every call, so a Korean run that is split across two calls
		/// is read in ASCII mode in the second call.
		/// </summary>
		public override int GetChars(byte[] bytes, ref int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			int end = byteIndex + byteCount;
			int leadByte = 0;
			char fallbackCharacter = this.FallbackCharacter;
			int startIndex = charIndex;
			Nevron.Nov.DataStructures.NMap<int, uint> indexToCode = this.UhcIndexToCodeMap();
			Iso2022State state = Iso2022State.Ascii;
			while (byteIndex < end)
			{
				byte b = bytes[byteIndex++];
				switch (state)
				{
				case Iso2022State.Ascii:
					if (b == 14)
					{
						state = Iso2022State.Korean;
					}
					else if (b != 15)
					{
						if (b == 27)
						{
							state = Iso2022State.Escape;
						}
						else if (b <= 127)
						{
							chars[charIndex++] = (char)b;
						}
						else
						{
							chars[charIndex++] = fallbackCharacter;
						}
					}
					break;
				case Iso2022State.Korean:
					if (b == 10)
					{
						chars[charIndex++] = '\n';
						state = Iso2022State.Ascii;
					}
					else if (b != 14)
					{
						if (b == 15)
						{
							state = Iso2022State.Ascii;
						}
						else
						{
							// The lead byte is held until the next byte arrives. A lead still
							// pending at the end of the range yields no char.
							leadByte = (int)b;
							state = Iso2022State.KoreanSecondByte;
						}
					}
					break;
				case Iso2022State.Escape:
					if (b == 36)
					{
						state = Iso2022State.EscapeDollar;
					}
					else
					{
						// The byte that breaks an escape sequence yields one fallback char and is
						// itself consumed, not reread.
						state = Iso2022State.Ascii;
						chars[charIndex++] = fallbackCharacter;
					}
					break;
				case Iso2022State.EscapeDollar:
					if (b == 41)
					{
						state = Iso2022State.EscapeDollarParen;
					}
					else
					{
						state = Iso2022State.Ascii;
						chars[charIndex++] = fallbackCharacter;
					}
					break;
				case Iso2022State.EscapeDollarParen:
					if (b == 67)
					{
						state = Iso2022State.Ascii;
					}
					else
					{
						state = Iso2022State.Ascii;
						chars[charIndex++] = fallbackCharacter;
					}
					break;
				case Iso2022State.KoreanSecondByte:
				{
					state = Iso2022State.Korean;
					int index = 0;
					// Reverses GetBytes: lead 33 with trail 33 gives 178*32+26+26+33-1 = 5780. A
					// pair outside both ranges leaves index at 0, and 0 is then looked up like any
					// other index.
					if (leadByte >= 33 && leadByte <= 70 && b >= 33 && b <= 126)
					{
						index = 178 * (leadByte - 1) + 26 + 26 + (int)b - 1;
					}
					else if (leadByte >= 71 && leadByte <= 126 && b >= 33 && b <= 126)
					{
						// Lead 71 with trail 33 gives 12460 + 0 + 0 = 12460.
						index = 12460 + (leadByte - 71) * 94 + ((int)b - 33);
					}
					uint code;
					// An index with no map entry becomes FallbackCharacter.
					if (indexToCode.TryGet(index, out code))
					{
						chars[charIndex++] = (char)code;
					}
					else
					{
						chars[charIndex++] = fallbackCharacter;
					}
					break;
				}
				}
			}
			return charIndex - startIndex;
		}
	}
	/// <summary>
	/// Shared double-byte codec for the UHC-style layout, built on the cached maps returned by
	/// UhcCodeToIndexMap and UhcIndexToCodeMap.
	/// </summary>
	internal abstract class DoubleByteKoreanEncodingBase:MappingEncodingBase
	{
		/// <summary>
		/// Static caches shared by every derived encoding, filled on first use from the EmptyMarker
		/// arrays.
		/// </summary>
		static Nevron.Nov.DataStructures.NMap<int, uint> s_UhcIndexToCode;
		static Nevron.Nov.DataStructures.NMap<uint, int> s_UhcCodeToIndex;
		internal DoubleByteKoreanEncodingBase()
		{
		}
		/// <summary>
		/// Mirrors GetBytes. A char below U+0081, U+00FF, or a char with no table entry counts one
		/// byte. A mapped char counts two.
		/// </summary>
		public override int GetByteCount(char[] chars, ref int charIndex, int charCount)
		{
			int byteCount = 0;
			int end = charIndex + charCount;
			Nevron.Nov.DataStructures.NMap<uint, int> codeToIndex = this.UhcCodeToIndexMap();
			while (charIndex < end)
			{
				char key = chars[charIndex++];
				if (key < '\u0081' || key == '\u00ff')
				{
					byteCount++;
				}
				else
				{
					int index = 0;
					if (!codeToIndex.TryGet(key, out index))
					{
						byteCount++;
					}
					else
					{
						byteCount += 2;
					}
				}
			}
			return byteCount;
		}
		public override int GetBytes(char[] chars, ref int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int end = charIndex + charCount;
			int startIndex = byteIndex;
			Nevron.Nov.DataStructures.NMap<uint, int> codeToIndex = this.UhcCodeToIndexMap();
			byte fallbackByte = this.FallbackByte;
			while (charIndex < end)
			{
				char key = chars[charIndex++];
				// These chars are written as their own low byte, without a lookup.
				if (key < '\u0081' || key == '\u00ff')
				{
					bytes[byteIndex++] = (byte)key;
				}
				else
				{
					int index = 0;
					if (!codeToIndex.TryGet(key, out index))
					{
						bytes[byteIndex++] = fallbackByte;
					}
					else
					{
						int lead;
						int trail;
						// Indexes below 12460 fill rows of 178 slots, with lead bytes starting at
						// 129. Within a row, slots 0..25, 26..51 and 52..177 are shifted by 65, 71
						// and 77, giving trail bytes 65..90, 97..122 and 129..254. For example,
						// index 204 gives lead 204/178+129 = 130 and trail 26+71 = 97.
						if (index < 12460)
						{
							lead = index / 178 + 129;
							trail = index % 178;
							if (trail < 26)
							{
								trail += 65;
							}
							else if (trail < 52)
							{
								trail += 71;
							}
							else
							{
								trail += 77;
							}
						}
						else
						{
							// From index 12460 the rows hold 94 slots, with leads from 199 and
							// trails from 161. Index 12460 gives the bytes 199,161.
							index -= 12460;
							lead = index / 94 + 199;
							trail = index % 94 + 161;
						}
						bytes[byteIndex++] = (byte)lead;
						bytes[byteIndex++] = (byte)trail;
					}
				}
			}
			return byteIndex - startIndex;
		}
		/// <summary>
		/// Must match GetChars step for step, including the byte that is stepped back when no index
		/// is formed, so the count equals the number of chars GetChars writes.
		/// </summary>
		public override int GetCharCount_Test(byte[] bytes, ref int byteIndex, int byteCount)
		{
			int end = byteIndex + byteCount;
			int pendingLead = 0;
			int charCount = 0;
			int index = 0;
			while (byteIndex < end)
			{
				byte b = bytes[byteIndex++];
				if (pendingLead != 0)
				{
					int lead = pendingLead;
					pendingLead = 0;
					index = 0;
					if (lead >= 129 && lead <= 198)
					{
						int rowBase = 178 * (lead - 129);
						if (b >= 65 && b <= 90)
						{
							index = rowBase + (int)b - 65;
						}
						else if (b >= 97 && b <= 122)
						{
							index = rowBase + (int)b - 71;
						}
						else if (b >= 129 && b <= 254)
						{
							index = rowBase + (int)b - 77;
						}
					}
					else if (lead >= 199 && lead <= 254)
					{
						index = 12460 + (pendingLead - 199) * 94 + (int)(b - 161);
					}
					// When no index is formed, the trail byte is stepped back and read again as a
					// fresh byte, and the pair still counts as one char.
					if (index == 0)
					{
						byteIndex--;
					}
					charCount++;
				}
				else if (b >= 129 && b <= 254)
				{
					pendingLead = (int)b;
				}
				else
				{
					charCount++;
				}
			}
			return charCount;
		}
		/// <summary>
		/// Bytes 129..254 start a pair. Any other byte becomes the char with the same value. A lead
		/// still pending when the range ends yields no char.
		/// </summary>
		public override int GetChars(byte[] bytes, ref int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			Nevron.Nov.DataStructures.NMap<int, uint> indexToCode = this.UhcIndexToCodeMap();
			int end = byteIndex + byteCount;
			int pendingLead = 0;
			char fallbackCharacter = this.FallbackCharacter;
			int startIndex = charIndex;
			while (byteIndex < end)
			{
				byte b = bytes[byteIndex++];
				if (pendingLead != 0)
				{
					int lead = pendingLead;
					pendingLead = 0;
					int index = 0;
					if (lead >= 129 && lead <= 198)
					{
						// Reverses GetBytes: lead 130 with trail 97 gives 178*1 + 97 - 71 = 204.
						int rowBase = 178 * (lead - 129);
						if (b >= 65 && b <= 90)
						{
							index = rowBase + (int)b - 65;
						}
						else if (b >= 97 && b <= 122)
						{
							index = rowBase + (int)b - 71;
						}
						else if (b >= 129 && b <= 254)
						{
							index = rowBase + (int)b - 77;
						}
					}
					else if (lead >= 199 && lead <= 254)
					{
						index = 12460 + (lead - 199) * 94 + (int)(b - 161);
					}
					uint c = 0u;
					if (index != 0)
					{
						indexToCode.TryGet(index, out c);
					}
					else
					{
						// No index was formed, so the second byte is reread on the next pass and
						// the lead alone yields FallbackCharacter.
						byteIndex--;
					}
					// A failed lookup leaves c at 0, which also becomes FallbackCharacter.
					if (c == 0u)
					{
						chars[charIndex++] = fallbackCharacter;
					}
					else
					{
						chars[charIndex++] = (char)c;
					}
				}
				else if (b >= 129 && b <= 254)
				{
					pendingLead = (int)b;
				}
				else
				{
					chars[charIndex++] = (char)b;
				}
			}
			return charIndex - startIndex;
		}
		/// <summary>
		/// Builds the map on the first call through the shared static field and returns the cached
		/// map on every later call.
		/// </summary>
		protected Nevron.Nov.DataStructures.NMap<uint, int> UhcCodeToIndexMap()
		{
			return MappingEncodingBase.BuildCodeToIndexMap(ref DoubleByteKoreanEncodingBase.s_UhcCodeToIndex, EmptyMarker.Codes, EmptyMarker.Indices, null);
		}
		protected Nevron.Nov.DataStructures.NMap<int, uint> UhcIndexToCodeMap()
		{
			return MappingEncodingBase.BuildIndexToCodeMap(ref DoubleByteKoreanEncodingBase.s_UhcIndexToCode, EmptyMarker.Codes, EmptyMarker.Indices);
		}
	}
	/// <summary>
	/// Same codec as EucKrEncoding, reporting code page 949 and its own names. The alias
	/// ks_c_5601-1987 appears in both alias lists.
	/// </summary>
	internal class UhcEncoding:DoubleByteKoreanEncodingBase
	{
		public static readonly Nevron.Nov.Internal.UhcEncoding Instance = new Nevron.Nov.Internal.UhcEncoding();
		public override int CodePage
		{
			get
			{
				return 949;
			}
		}
		public override string Name
		{
			get
			{
				return "Korean (UHC)";
			}
		}
		internal UhcEncoding()
		{
			this.m_Aliases.Add("ks_c_5601-1987");
			this.m_Aliases.Add("WIN949");
			this.m_Aliases.Add("Windows949");
		}
	}
	internal abstract class MappingEncodingBase:Nevron.Nov.Text.NEncoding
	{
		/// <summary>
		/// Returns the cached map if the ref field is already set. Otherwise it builds a map from
		/// codes[i] to indices[i], stores it in the field and returns it. For a repeated code with
		/// overridableCodes null, the last index wins. With a list, a later entry replaces the
		/// earlier one only when the code is listed, and otherwise the first is kept. For example,
		/// codes {5,5} with indices {1,2} and null give 5 -&gt; 2.
		/// </summary>
		protected static Nevron.Nov.DataStructures.NMap<uint, int> BuildCodeToIndexMap(ref Nevron.Nov.DataStructures.NMap<uint, int> map, uint[] codes, int[] indices, uint[] overridableCodes)
		{
			if (map != null)
			{
				return map;
			}
			Nevron.Nov.DataStructures.NMap<uint, int> result = new Nevron.Nov.DataStructures.NMap<uint, int>();
			// The loop runs over codes.Length, so indices must be at least as long as codes.
			for (int count = codes.Length, i = 0; i < count; i++)
			{
				uint code = codes[i];
				if (!result.Contains(code))
				{
					result.Add(code, indices[i]);
				}
				else if (overridableCodes != null)
				{
					bool found = false;
					for (int j = 0; j < overridableCodes.Length; j++)
					{
						if (overridableCodes[j] == code)
						{
							found = true;
							break;
						}
					}
					if (found)
					{
						result[codes[i]] = indices[i];
					}
				}
				else
				{
					result[codes[i]] = indices[i];
				}
			}
			// Storing through ref lets later calls with the same field return this map without
			// rebuilding it.
			map = result;
			return result;
		}
		/// <summary>
		/// Builds the reverse map with the same caching through the ref field. Entries are added
		/// with Add rather than the indexer, so there is no rule here for a repeated index.
		/// </summary>
		protected static Nevron.Nov.DataStructures.NMap<int, uint> BuildIndexToCodeMap(ref Nevron.Nov.DataStructures.NMap<int, uint> map, uint[] codes, int[] indices)
		{
			if (map != null)
			{
				return map;
			}
			Nevron.Nov.DataStructures.NMap<int, uint> result = new Nevron.Nov.DataStructures.NMap<int, uint>();
			for (int count = codes.Length, i = 0; i < count; i++)
			{
				result.Add(indices[i], codes[i]);
			}
			map = result;
			return result;
		}
		protected MappingEncodingBase()
		{
		}
	}
}

/*
 * Classifies UTF-16 characters for line, text and cluster breaking, maps script tags to codes, and
 * rebuilds a font file that holds only a chosen set of glyphs. The classifiers first look the
 * character up in a sorted list of special code points through SortedArraySearch, then fall back
 * to 65536-entry per-character tables such as those RangeLookupTable fills. The font path runs in
 * a fixed order: SfntFontWriter.WriteTables gathers the tables and builds the glyf and loca data,
 * then ToBytes writes each table through a BigEndianWriter. The remaining types hold glyph outline
 * state, forward path commands to a curve sink, and encode single-byte character sets.
 */
using System;
using System.Collections.Generic;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;
using Nevron.Nov.TrueType;
using Nevron.Nov.Text;

namespace Nevron.Nov.Internal
{
	internal class MarkerHelper
	{
		public MarkerHelper()
		{
		}
	}

	/// <summary>
	/// Maps a character to a LineBreakKind by testing, in a fixed order, the two direct character
	/// checks, the Unicode category table, CharUtil.mvm and the Hangul syllable type table.
	/// </summary>
	internal class LineBreakClassifier
	{
		internal LineBreakClassifier()
			: base()
		{
		}

		public static LineBreakKind Classify(char c)
		{
			// Do the most common checks first
			if (c == 13)
			{
				return LineBreakKind.aap;
			}

			if (c == 10)
			{
				return LineBreakKind.bap;
			}

			// Characters in any of the four listed categories map to cap, except code points 8204
			// and 8205, which fall through to the later tests.
			CharCategory category = UnicodeData.qwm.Table[(int)c];
			if ((c != 8204) && (c != 8205) &&
				((category == CharCategory.two) || (category == CharCategory.uwo) || (category == CharCategory.vwo) || (category == CharCategory.wwo)))
			{
				return LineBreakKind.cap;
			}

			if (CharUtil.mvm(c))
			{
				return LineBreakKind.dap;
			}

			// Only characters that passed every earlier test reach the Hangul table;
			// RankLevel.Value5 and any unlisted value both give jap, so jap is also the result for
			// ordinary characters.
			switch (HangulSyllableTypeTable.Instance.Table[(int)c])
			{
				case RankLevel.Value5:
					{
						return LineBreakKind.jap;
					}
				case RankLevel.Value0:
					{
						return LineBreakKind.eap;
					}
				case RankLevel.Value1:
					{
						return LineBreakKind.fap;
					}
				case RankLevel.Value2:
					{
						return LineBreakKind.gap;
					}
				case RankLevel.Value3:
					{
						return LineBreakKind.hap;
					}
				case RankLevel.Value4:
					{
						return LineBreakKind.iap;
					}
				default:
					{
						return LineBreakKind.jap;
					}
			}
		}
	}

	/// <summary>
	/// Assigns each four-letter script tag the ScriptCode equal to its position in the tag array,
	/// so the array order must match the ScriptCode enum order.
	/// </summary>
	internal class ScriptCodeRegistry
	{
		internal ScriptCodeRegistry()
		{
			// Index 0 is "arab" and "latn" sits at index 46, so GetScriptCode("latn") returns
			// (ScriptCode)46; inserting a tag shifts every later code.
			string[] tags = { "arab", "armi", "armn", "avst", "bali", "bamu", "batk", "beng", "bopo", "brah",
				"brai", "bugi", "buhd", "cans", "cari", "cham", "cher", "copt", "cprt", "cyrl", "deva", "dsrt",
				"egyp", "ethi", "geor", "glag", "goth", "grek", "gujr", "guru", "hang", "hani", "hano", "hebr",
				"hira", "hrkt", "ital", "java", "kali", "kana", "khar", "khmr", "knda", "kthi", "lana", "laoo",
				"latn", "lepc", "limb", "linb", "lisu", "lyci", "lydi", "mand", "mlym", "mong", "mtei", "mymr",
				"nkoo", "ogam", "olck", "orkh", "orya", "osma", "phag", "phli", "phnx", "prti", "rjng", "runr",
				"samr", "sarb", "saur", "shaw", "sinh", "sund", "sylo", "syrc", "tagb", "tale", "talu", "taml",
				"tavt", "telu", "tfng", "tglg", "thaa", "thai", "tibt", "ugar", "vaii", "xpeo", "xsux", "yiii",
				"zinh", "zyyy", "zzzz" };

			this.scriptCodes = new NMap<string, ScriptCode>();
			int count = tags.Length;
			for (int i = 0; i < count; i++)
			{
				this.scriptCodes.Add(tags[i], (ScriptCode)i);
			}
		}

		/// <summary>
		/// The tag is lower-cased before lookup, so "Latn" and "LATN" find the same entry as
		/// "latn"; a tag not in the table gives ScriptCode.sko rather than failing.
		/// </summary>
		internal ScriptCode GetScriptCode(string tag)
		{
			ScriptCode code;
			if (this.scriptCodes.TryGet(tag.ToLower(), out code))
			{
				return code;
			}

			return ScriptCode.sko;
		}

		NMap<string, ScriptCode> scriptCodes;
		static ScriptCodeRegistry instance;

		/// <summary>
		/// Creates the registry on first access and returns that same instance on every later call;
		/// the check and assignment are not locked.
		/// </summary>
		internal static ScriptCodeRegistry Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ScriptCodeRegistry();
				}

				return instance;
			}
		}
	}

	/// <summary>
	/// Assigns a StyleFlags class to a character; the first matching test wins, so the order of the
	/// checks sets the result.
	/// </summary>
	internal class TextBreakClassifier
	{
		internal TextBreakClassifier()
		{ }

		public static StyleFlags Classify(char c)
		{
			// The special list overrides all later tests, for example '.' (46) sits at index 5 and
			// returns specialFlags[5], which is Value8, whatever its category.
			int index = SortedArraySearch.IndexOf(c, TextBreakClassifier.specialChars);
			if (index != -1)
			{
				return TextBreakClassifier.specialFlags[index];
			}

			CharCategory category = UnicodeData.qwm.Table[(int)c];
			// Do a fast check for alphabetic
			if (CharUtil.mvm(c))
			{
				return StyleFlags.Value4;
			}

			if (category == CharCategory.cwo)
			{
				return StyleFlags.Value4;
			}

			// Combining chars have to have a base to combine
			if (category == CharCategory.wwo && c != 8203 && c != 8204 && c != 8205)
			{
				// Combining characters get their own class because they attach to a base, except
				// code points 8203 to 8205, which are tested further on.
				return StyleFlags.Value5;
			}

			CharClass charClass = ShapingData.jfn.Table[(int)c];
			// Ideographic characters
			if (charClass == CharClass.neo)
			{
				return StyleFlags.Value6;
			}

			bool isLetter = CharUtil.hum(c);
			SlotIndex slot = WordBreakData.nym.Table[(int)c];
			// The letter test here also accepts the categories hwo through nwo;
			// ClusterBreakClassifier accepts only CharUtil.hum and code point 1523.
			isLetter =
				(isLetter || 1523 == c || category == CharCategory.hwo || category == CharCategory.iwo || category == CharCategory.jwo || category == CharCategory.kwo ||
				category == CharCategory.lwo || category == CharCategory.mwo || category == CharCategory.nwo);
			// A letter still fails this test when CharTest.gcn accepts it, when its word-break
			// slot is Value27, or when its shaping class is ieo, and it then continues to the
			// punctuation tests.
			if (isLetter && !CharTest.gcn(c) && slot != SlotIndex.Value27 && charClass != CharClass.ieo)
			{
				return StyleFlags.Value7;
			}

			// Word-break slot Value8 gives Value10, except ':', '.' and 65043.
			if (slot == SlotIndex.Value8 && ':' != c && 65043 != c && '.' != c)
			{
				return StyleFlags.Value10;
			}

			if (slot == SlotIndex.Value11 && c != 1644)
			{
				return StyleFlags.Value11;
			}

			// A character in category hwo only gets here after failing the letter test above,
			// since that test already counts hwo as a letter.
			if (category == CharCategory.hwo)
			{
				return StyleFlags.Value12;
			}

			return StyleFlags.Value0;
		}

		/// <summary>
		/// Must stay sorted in ascending order because SortedArraySearch.IndexOf does a binary
		/// search over it; each entry's result is the specialFlags entry at the same index.
		/// </summary>
		static int[] specialChars = new int[]
								  {
										10,
										11,
										12,
										13,
										39,
										46,
										58,
										133,
										183,
										903,
										1523,
										1524,
										1644,
										8216,
										8217,
										8228,
										8231,
										8232,
										8233,
										12337,
										12338,
										12339,
										12340,
										12341,
										12443,
										12444,
										12448,
										12540,
										65043,
										65104,
										65106,
										65108,
										65109,
										65287,
										65292,
										65294,
										65306,
										65307,
										65392
								  };

		/// <summary>
		/// Parallel to specialChars: both arrays have 39 entries, and entry 3 (character 13) maps
		/// to Value1 while entry 0 (character 10) maps to Value2.
		/// </summary>
		static StyleFlags[] specialFlags = new StyleFlags[]
								{
										StyleFlags.Value2, StyleFlags.Value3, StyleFlags.Value3, StyleFlags.Value1, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value9, StyleFlags.Value3, StyleFlags.Value9,
										StyleFlags.Value9, StyleFlags.Value7, StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value9, StyleFlags.Value3,
										StyleFlags.Value3, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6,
										StyleFlags.Value6, StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value8, StyleFlags.Value10, StyleFlags.Value9, StyleFlags.Value8, StyleFlags.Value10, StyleFlags.Value8,
										StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value6
								};
	}

	/// <summary>
	/// Follows the same test order as TextBreakClassifier, with the same special list and result
	/// values; only the letter test differs.
	/// </summary>
	internal class ClusterBreakClassifier
	{
		internal ClusterBreakClassifier()
		{ }

		public static StyleFlags Classify(char c)
		{
			int index = SortedArraySearch.IndexOf(c, ClusterBreakClassifier.specialChars);
			if (index != -1)
			{
				return ClusterBreakClassifier.specialFlags[index];
			}

			CharCategory category = UnicodeData.qwm.Table[(int)c];
			// Do a fast check for alphabetic
			if (CharUtil.mvm(c))
			{
				return StyleFlags.Value4;
			}

			if (category == CharCategory.cwo)
			{
				return StyleFlags.Value4;
			}

			// Combining chars have to have a base to combine
			if (category == CharCategory.wwo && 8203 != c && 8204 != c && 8205 != c)
			{
				return StyleFlags.Value5;
			}

			CharClass charClass = ShapingData.jfn.Table[(int)c];
			// Ideographic characters
			if (charClass == CharClass.neo)
			{
				return StyleFlags.Value6;
			}

			bool isLetter = CharUtil.hum(c);
			SlotIndex slot = WordBreakData.nym.Table[(int)c];
			// Only CharUtil.hum and code point 1523 count as letters here, so categories that
			// TextBreakClassifier treats as letters drop through to the later tests and can end as
			// Value12 or Value0.
			isLetter = (isLetter || 1523 == c);
			if (isLetter && !CharTest.gcn(c) && slot != SlotIndex.Value27 && charClass != CharClass.ieo)
			{
				return StyleFlags.Value7;
			}

			if (slot == SlotIndex.Value8 && ':' != c && 65043 != c && '.' != c)
			{
				return StyleFlags.Value10;
			}

			if (slot == SlotIndex.Value11 && c != 1644)
			{
				return StyleFlags.Value11;
			}

			if (category == CharCategory.hwo)
			{
				return StyleFlags.Value12;
			}

			return StyleFlags.Value0;
		}

		/// <summary>
		/// Must stay sorted ascending for the binary search and stay parallel to specialFlags
		/// below.
		/// </summary>
		static int[] specialChars = new int[]
								  {
										10,
										11,
										12,
										13,
										39,
										46,
										58,
										133,
										183,
										903,
										1523,
										1524,
										1644,
										8216,
										8217,
										8228,
										8231,
										8232,
										8233,
										12337,
										12338,
										12339,
										12340,
										12341,
										12443,
										12444,
										12448,
										12540,
										65043,
										65104,
										65106,
										65108,
										65109,
										65287,
										65292,
										65294,
										65306,
										65307,
										65392
								  };

		static StyleFlags[] specialFlags = new StyleFlags[]
								{
										StyleFlags.Value2, StyleFlags.Value3, StyleFlags.Value3, StyleFlags.Value1, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value9, StyleFlags.Value3, StyleFlags.Value9,
										StyleFlags.Value9, StyleFlags.Value7, StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value8, StyleFlags.Value9, StyleFlags.Value3,
										StyleFlags.Value3, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6, StyleFlags.Value6,
										StyleFlags.Value6, StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value8, StyleFlags.Value10, StyleFlags.Value9, StyleFlags.Value8, StyleFlags.Value10, StyleFlags.Value8,
										StyleFlags.Value9, StyleFlags.Value10, StyleFlags.Value6
								};
	}

	/// <summary>
	/// Orders segments by ascending Start by returning the difference of the two starts; End and
	/// Value play no part.
	/// </summary>
	internal struct SegmentStartComparer<T> : IComparer<Segment<T>>
	{
		public int Compare(Segment<T> x, Segment<T> y)
		{
			return x.Start - y.Start;
		}
	}

	/// <summary>
	/// Holds a value for a run of characters; End is exclusive, so start 5 with length 3 gives End
	/// 8 and covers characters 5, 6 and 7.
	/// </summary>
	internal struct Segment<T>
	{
		// Internal value
		internal T Value;

		// Starting character
		internal int Start;

		// Ending index
		internal int End;

		// Constructors
		public Segment(T value, int start, int length)
		{
			this.Value = value;
			this.Start = start;
			this.End = start + length;
		}
	}

	/// <summary>
	/// Binary searches over int arrays that must be sorted ascending; the char is compared by its
	/// numeric code.
	/// </summary>
	internal class SortedArraySearch
	{
		/// <summary>
		/// Returns the position of c in values, or -1 when it is absent or the array is empty.
		/// </summary>
		internal static int IndexOf(char c, int[] values)
		{
			// Store the length
			int length = values.Length;
			if (length == 0)
			{
				return -1;
			}

			// Initialize the range
			int low = 0;
			int high = length - 1;
			// Narrows to the first index whose value is not below c; for values {10, 13, 39} and c
			// = 13 the loop moves high to 1, then low to 1, stops at index 1 and returns 1 because
			// values[1] equals 13.
			while (low < high)
			{
				// Get the middle point
				int middle = (low + high) / 2;

				// Get the value
				int value = values[middle];
				if (value < (int)c)
				{
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}

			// After the loop low points at the only candidate, so a single comparison decides
			// whether c is present.
			if (values[low] != (int)c)
			{
				return -1;
			}

			return low;
		}

		/// <summary>
		/// Same search as IndexOf, returning only whether c was found; an empty array gives false.
		/// </summary>
		internal static bool Contains(char c, int[] values)
		{
			// Store the length
			int length = values.Length;
			if (length == 0)
			{
				return false;
			}

			// Initialize the range
			int low = 0;
			int high = length - 1;
			while (low < high)
			{
				// Get the middle point
				int middle = (low + high) / 2;

				// Get the value
				int value = values[middle];
				if (value < (int)c)
				{
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}

			return values[low] == (int)c;
		}

		/// <summary>
		/// Treats ranges as (start, length) pairs sorted by start, each covering start through
		/// start + length - 1, and searches over pair indices rather than array indices.
		/// </summary>
		internal static bool ContainsInRanges(char c, int[] ranges)
		{
			// Store the length
			int length = ranges.Length;
			if (length == 0)
			{
				return false;
			}

			// Initialize the range
			int low = 0;
			// An odd trailing element is ignored because the pair count is length / 2.
			int high = length / 2 - 1;
			while (low < high)
			{
				// Get the middle point
				int middle = (low + high) / 2;

				int pairIndex = middle * 2;
				// Get the value
				int rangeStart = ranges[pairIndex];
				int rangeEnd = rangeStart + ranges[pairIndex + 1] - 1;
				// Returns true as soon as a middle pair holds c; otherwise it moves past that pair
				// or toward lower pairs.
				if (c >= rangeStart)
				{
					if (c <= rangeEnd)
					{
						return true;
					}

					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}

			// Converts the final pair index back to an array index; with ranges {100, 5, 200, 10}
			// and c = 203, pair 0 misses, low becomes 1, and elements 2 and 3 give 200 through
			// 209, so the result is true.
			low *= 2;
			// Get the value
			int start = ranges[low];
			return c >= start && c <= start + ranges[low + 1] - 1;
		}
	}

	/// <summary>
	/// Builds a 65536-entry lookup table with one value per UTF-16 code unit from ranges and values
	/// that a subclass supplies through Build.
	/// </summary>
	internal abstract class RangeLookupTable<T>
	{
		internal T[] Table;

		/// <summary>
		/// Returns parallel lists: entry i of ranges is an array of (start, length) pairs, all of
		/// which take entry i of values.
		/// </summary>
		public abstract void Build(out NList<int[]> ranges, out NList<T> values);

		protected virtual void OnBuilt()
		{ }

		/// <summary>
		/// Fills every slot with defaultValue, then writes each range list in order, so on overlaps
		/// the later entry wins; Table is replaced before filling and OnBuilt runs last.
		/// </summary>
		protected void FillTable(NList<int[]> ranges, NList<T> values, T defaultValue)
		{
			int count = ranges.rk;

			T[] table = new T[65536];
			this.Table = table;

			// Initialize to the default
			for (int i = 0; i < 65536; i++)
			{
				table[i] = defaultValue;
			}

			for (int i = 0; i < count; i++)
			{
				int[] pairs = ranges.pk[i];
				T value = values.pk[i];
				for (int pairCount = pairs.Length, j = 0; j < pairCount; j += 2)
				{
					int start = pairs[j];
					// A pair with length zero gives end = start - 1, so the inner loop writes
					// nothing.
					int end = start + pairs[j + 1] - 1;

					// Both ends are clamped to 65535, so a range that reaches past the 16-bit span
					// stops at the last slot, and one that starts past it writes only slot 65535.
					if (start >= 65536)
					{
						start = 65535;
					}

					if (end >= 65536)
					{
						end = 65535;
					}

					for (int k = start; k <= end; k++)
					{
						table[k] = value;
					}
				}
			}

			// Lets a subclass adjust the finished table; it runs after every range has been
			// applied.
			this.OnBuilt();
		}
	}

	/// <summary>
	/// Looks glyphs up in the target cmap subtable by moving each character's low byte into the
	/// block that starts at 61440.
	/// </summary>
	internal class SymbolRemapper : CmapSubtable
	{
		internal SymbolRemapper(FontHeaderTable header, CmapSubtable target)
			: base(target, 0)
		{
			this.minLeftSideBearing = header.MinLeftSideBearing;
			this.target = target;
		}

		public override ushort GetGlyph(char c)
		{
			// Keeps only the low 8 bits and adds 61440, so 'A' (65) is looked up as 61505; 321 has
			// the same low byte and maps to 61505 too.
			return this.target.GetGlyph((char)(((ushort)c & 255) + 61440));
		}

		/// <summary>
		/// range.End is inclusive here, and glyphs are written one after another from glyphIndex,
		/// so glyphs needs room for End - Begin + 1 entries from that position.
		/// </summary>
		public override void GetGlyphs(char[] chars, ushort[] glyphs, NRangeI range, int glyphIndex)
		{
			int end = range.End;
			for (int i = range.Begin; i <= end; i++)
			{
				glyphs[glyphIndex++] = this.GetGlyph(chars[i]);
			}
		}

		public override void Read()
		{ }

		private ushort minLeftSideBearing;
		private CmapSubtable target;
	}

	/// <summary>
	/// Passes each path command on to a CurveSubdivider, giving every coordinate pair in y, x order
	/// rather than x, y.
	/// </summary>
	internal class PathDrawerAdapter : PathDrawerBase<double>
	{
		public PathDrawerAdapter(CurveSubdivider sink)
		{
			this.sink = sink;
		}

		public override void BeginFigure()
		{
			this.sink.BeginPath();
		}

		public override void QuadTo(double x1, double y1, double x2, double y2)
		{
			this.sink.AddPoint(y1, x1, y2, x2);
		}

		public override void CubicTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			this.sink.SubdivideCurve(y1, x1, y2, x2, y3, x3);
		}

		public override void ArcTo(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			this.sink.AddCurve(y1, x1, y2, x2, y3, x3, y4, x4);
		}

		public override void EndFigure()
		{
			this.sink.EndPath();
		}

		private CurveSubdivider sink;
	}

	/// <summary>
	/// Appends big-endian values to a growable byte buffer; offset is the write position and length
	/// is the highest position written so far.
	/// </summary>
	internal class BigEndianWriter
	{
		internal BigEndianWriter()
		{
			// Starts with 16384 bytes; the buffer doubles when a write reaches capacity.
			this.capacity = 16384;
			this.buffer = new byte[this.capacity];
			this.length = 0;
			this.offset = 0;
		}

		internal int Position
		{
			set
			{
				// Moving forward past length extends the data, and the gap keeps the zeros of the
				// new buffer; moving backward keeps length, so later rewrites inside the data do
				// not truncate it.
				if (value >= this.length)
				{
					if (value >= this.capacity)
					{
						this.Grow(value);
					}

					this.length = value;
				}

				this.offset = value;
			}
		}

		/// <summary>
		/// Copies only the first length bytes, leaving out any unused capacity.
		/// </summary>
		internal byte[] ToArray()
		{
			byte[] array = new byte[this.length];
			Array.Copy(this.buffer, 0, array, 0, this.length);
			return array;
		}

		/// <summary>
		/// Writes the first four characters, each cut to its low byte, so tag must have at least
		/// four characters.
		/// </summary>
		internal void WriteTag(string tag)
		{
			this.WriteByte((byte)tag[0]);
			this.WriteByte((byte)tag[1]);
			this.WriteByte((byte)tag[2]);
			this.WriteByte((byte)tag[3]);
		}

		internal void WriteByte(byte value)
		{
			int end = this.offset + 1;
			// Each write first extends length when it reaches the end, and grows the buffer when
			// end reaches capacity, including when it would only just fit.
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			this.buffer[this.offset++] = value;
		}

		internal void WriteByte(int value)
		{
			this.WriteByte((byte)value);
		}

		internal void WriteInt16(short value)
		{
			int end = this.offset + 2;
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			// The high byte goes first; -2 (0xFFFE) writes 0xFF then 0xFE.
			this.buffer[this.offset++] = (byte)(value >> 8);
			this.buffer[this.offset++] = (byte)value;
		}

		internal void WriteInt16(int value)
		{
			this.WriteInt16((short)value);
		}

		internal void WriteUInt16(ushort value)
		{
			int end = this.offset + 2;
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			this.buffer[this.offset++] = (byte)(value >> 8);
			this.buffer[this.offset++] = (byte)value;
		}

		internal void WriteUInt16(int value)
		{
			this.WriteUInt16((ushort)value);
		}

		internal void WriteInt32(int value)
		{
			int end = this.offset + 4;
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			this.buffer[this.offset++] = (byte)(value >> 24);
			this.buffer[this.offset++] = (byte)(value >> 16);
			this.buffer[this.offset++] = (byte)(value >> 8);
			this.buffer[this.offset++] = (byte)value;
		}

		internal void WriteUInt32(uint value)
		{
			int end = this.offset + 4;
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			this.buffer[this.offset++] = (byte)(value >> 24);
			this.buffer[this.offset++] = (byte)(value >> 16);
			this.buffer[this.offset++] = (byte)(value >> 8);
			this.buffer[this.offset++] = (byte)value;
		}

		/// <summary>
		/// Copies the first count bytes of bytes at offset, then moves offset past them; count may
		/// not exceed bytes.Length.
		/// </summary>
		internal void WriteBytes(byte[] bytes, int count)
		{
			int end = this.offset + count;
			if (end >= this.length)
			{
				if (end >= this.capacity)
				{
					this.Grow(end);
				}

				this.length = end;
			}

			Array.Copy(bytes, 0, this.buffer, this.offset, count);
			this.offset = end;
		}

		/// <summary>
		/// Doubles capacity until it reaches minCapacity, so from 16384 a need of 40000 grows to
		/// 32768 and then 65536.
		/// </summary>
		private void Grow(int minCapacity)
		{
			int newCapacity = this.capacity * 2;
			while (newCapacity < minCapacity)
			{
				newCapacity *= 2;
			}

			byte[] array = this.buffer;
			this.buffer = new byte[newCapacity];
			// Copies only length bytes, which is all the data written so far.
			Array.Copy(array, 0, this.buffer, 0, this.length);
		}

		/// <summary>
		/// ToBytes hands this array out directly, so only its first length bytes are meaningful.
		/// </summary>
		internal byte[] buffer;

		internal int length;

		int capacity;

		internal int offset;
	}

	/// <summary>
	/// Builds a font file holding a subset of a source font's glyphs: WriteTables gathers the
	/// tables and glyph data, and ToBytes must be called after it to lay out the header, directory
	/// and table data.
	/// </summary>
	internal class SfntFontWriter
	{
		internal SfntFontWriter()
				: base()
		{ }

		/// <summary>
		/// Copies whole tables that the source font has, adds loca and glyf, and extends glyphs
		/// with glyph 0 and all composite components; the keys of glyphs end up as every glyph
		/// kept.
		/// </summary>
		internal void WriteTables(NOTFont font, NMap<int, object> glyphs, bool skipCmap)
		{
			// When skipCmap is set, the cmap table is left out of the output.
			if (!skipCmap)
			{
				this.AddRawTable(font, "cmap");
			}

			this.AddRawTable(font, "cvt ");
			this.AddRawTable(font, "fpgm");
			this.AddRawTable(font, "head");
			this.AddRawTable(font, "hhea");
			this.AddRawTable(font, "hmtx");
			this.AddRawTable(font, "maxp");
			this.AddRawTable(font, "prep");
			LocaTable loca = new LocaTable(font, this);
			this.tables.Add(loca);
			GlyfTable glyf = new GlyfTable(font, this, loca);
			this.tables.Add(glyf);
			// Must run before the keys are copied so that the added components and glyph 0 are
			// included in the sorted list.
			glyf.CollectGlyphs(glyphs);
			int glyphCount = glyphs.Count;
			int[] glyphIndices = new int[glyphCount];
			glyphs.Keys.CopyTo(glyphIndices, 0);
			Array.Sort<int>(glyphIndices);
			// The glyf length is the sum of the source byte ranges of the kept glyphs; the data
			// buffer is sized to its value rounded up to a multiple of four.
			uint totalLength = 0U;
			for (int i = 0; i < glyphCount; i++)
			{
				totalLength += (uint)glyf.GetGlyphRange(glyphIndices[i]).GetLength();
			}

			glyf.length = totalLength;
			// This value bounds the loca loop and gives loca one more entry than it, so every
			// glyph index of the source font gets an offset.
			int fontGlyphCount = font.ibj.inj.gyh;
			loca.offsets = new uint[fontGlyphCount + 1];
			glyf.data = new byte[(int)glyf.PaddedLength];
			uint dataOffset = 0U;
			int nextIndex = 0;
			for (int glyphIndex = 0; glyphIndex < fontGlyphCount; glyphIndex++)
			{
				// Glyphs that are not kept get the same offset as the next glyph, that is zero
				// length; with four glyphs, kept {0, 2}, sizes 20 and 12, offsets become {0, 20,
				// 20, 32, 32}.
				loca.offsets[glyphIndex] = dataOffset;
				// glyphIndices is sorted, so one forward walk with nextIndex matches every kept
				// glyph exactly once.
				if (nextIndex < glyphCount && glyphIndices[nextIndex] == glyphIndex)
				{
					nextIndex++;
					byte[] glyphBytes = glyf.ReadGlyph(glyphIndex);
					int byteCount = glyphBytes.Length;
					if (byteCount > 0)
					{
						Array.Copy(glyphBytes, 0, glyf.data, (int)dataOffset, byteCount);
						dataOffset += (uint)byteCount;
					}
				}
			}

			// The closing entry marks the end of the last glyph and is the total number of glyph
			// bytes written.
			loca.offsets[fontGlyphCount] = dataOffset;
		}

		/// <summary>
		/// Writes the 12-byte header, sorts the tables by tag, then writes each table's data
		/// followed by its 16-byte directory entry; bytes is the writer's own buffer, valid up to
		/// byteCount.
		/// </summary>
		internal void ToBytes(out byte[] bytes, out int byteCount)
		{
			BigEndianWriter writer = new BigEndianWriter();
			int tableCount = this.tables.rk;
			// The lookup has entries for 0 through 30 tables and gives the largest power of two
			// not above the count as an exponent.
			int entrySelector = SfntFontWriter.entrySelectors[tableCount];
			// The four header fields after the version are the table count, search range, entry
			// selector and range shift; with 9 tables the selector is 3, the search range 8 * 16 =
			// 128, and the range shift (9 - 8) * 16 = 16.
			writer.WriteUInt32(65536U);
			writer.WriteInt16(tableCount);
			writer.WriteUInt16((ushort)((1 << entrySelector) * 16));
			writer.WriteUInt16((ushort)entrySelector);
			writer.WriteUInt16((ushort)((tableCount - (1 << entrySelector)) * 16));
			// Sorting comes after the header, which needs only the count, and before any directory
			// entry is written, so entries appear in tag order.
			this.tables.Sort(new TableTagComparer());
			// Table data starts right after the header and the directory; with 9 tables that is 12
			// + 144 = 156.
			int dataOffset = 12 + 16 * tableCount;
			for (int i = 0; i < tableCount; i++)
			{
				FontTable2 table = this.tables.pk[i];
				table.offset = dataOffset;
				writer.Position = dataOffset;
				// Data is written before the directory entry because WriteData sets the length and
				// checksum that WriteDirectoryEntry then writes.
				table.WriteData(writer);
				dataOffset = writer.offset;
				// Moving back to directory slot i leaves length unchanged, since the data already
				// lies beyond it.
				writer.Position = 12 + 16 * i;
				table.WriteDirectoryEntry(writer);
			}

			bytes = writer.buffer;
			byteCount = writer.length;
		}

		/// <summary>
		/// Adds a table copied byte for byte only when the source font contains a table with that
		/// tag.
		/// </summary>
		void AddRawTable(NOTFont font, string tag)
		{
			if (font.ibj.anj((SignatureKind)TagHelper.kuj(tag)))
			{
				this.tables.Add(new RawTable2(font, this, tag));
			}
		}

		internal NList<FontTable2> tables = new NList<FontTable2>(10);

		static readonly int[] entrySelectors = new int[]
									{
											0, 0, 1, 1, 2, 2, 2, 2, 3, 3,
											3, 3, 3, 3, 3, 3, 4, 4, 4, 4,
											4, 4, 4, 4, 4, 4, 4, 4, 4, 4,
											4
									};
	}

	/// <summary>
	/// Builds the glyph data of the output font from byte ranges in the source font's glyf table.
	/// </summary>
	internal class GlyfTable : FontTable2
	{
		public GlyfTable(NOTFont font, SfntFontWriter owner, LocaTable loca)
				: base(font, owner, "glyf")
		{
			this.loca = loca;
			this.glyphOffsets = this.font.ibj.nnj.yxh;
			this.tableOffset = this.font.ibj.mnj.vdi;
		}

		/// <summary>
		/// Uses entries glyphIndex and glyphIndex + 1 of the source offsets, shifted by the table's
		/// position in the source file, so the offset array needs one more entry than the glyph
		/// count.
		/// </summary>
		internal NRangeI GetGlyphRange(int glyphIndex)
		{
			int start = (int)(this.tableOffset + this.glyphOffsets[glyphIndex]);
			int end = (int)(this.tableOffset + this.glyphOffsets[glyphIndex + 1]);
			return new NRangeI(start, end);
		}

		/// <summary>
		/// Moves the shared source reader to the glyph's start, so any position that reader had
		/// before is lost.
		/// </summary>
		internal byte[] ReadGlyph(int glyphIndex)
		{
			NRangeI range = this.GetGlyphRange(glyphIndex);
			BufferedStreamReader byteReader = this.font.ibj;
			byteReader.Offset = range.Begin;
			return byteReader.ReadBytes(range.GetLength());
		}

		/// <summary>
		/// Adds glyph 0 and, for each glyph already in the map, every glyph its composite
		/// components refer to; only the keys matter and new entries get null values.
		/// </summary>
		internal void CollectGlyphs(NMap<int, object> glyphs)
		{
			// Store the number of glyphs
			int count = glyphs.Count;

			// Copy keys to array
			int[] glyphIndices = new int[glyphs.Count];
			// The keys are copied before the map changes, because AddGlyph adds entries while this
			// loop runs.
			glyphs.Keys.CopyTo(glyphIndices, 0);

			// Add the glyph 0 (needed for unknown glyphs)
			if (!glyphs.Contains(0))
			{
				glyphs.Add(0, null);
			}

			for (int i = 0; i < count; i++)
			{
				this.AddGlyph(glyphs, glyphIndices[i]);
			}
		}

		/// <summary>
		/// Recurses through components of components; a glyph that is not composite ends the
		/// branch.
		/// </summary>
		void AddGlyph(NMap<int, object> glyphs, int glyphIndex)
		{
			if (!glyphs.Contains(glyphIndex))
			{
				glyphs.Add(glyphIndex, null);
			}

			CompositeGlyph composite = this.font.ibj.mnj.GetGlyph(glyphIndex) as CompositeGlyph;
			if (composite == null)
			{
				return;
			}

			GlyphComponent[] components = composite.Components.pk;
			for (int count = composite.Components.rk, i = 0; i < count; i++)
			{
				this.AddGlyph(glyphs, components[i].GlyphIndex);
			}
		}

		/// <summary>
		/// Uses the data length when WriteTables left length at zero; the checksum covers the zero
		/// padding too.
		/// </summary>
		internal override void WriteData(BigEndianWriter writer)
		{
			if (this.length == 0U)
			{
				this.length = (uint)this.data.Length;
			}

			this.checksum = FontTable2.ComputeChecksum(this.data);
			writer.WriteBytes(this.data, (int)this.PaddedLength);
		}

		LocaTable loca;

		internal byte[] data;

		uint tableOffset;

		uint[] glyphOffsets;
	}

	/// <summary>
	/// Writes glyph offsets in one of two formats, chosen from a header field of the source font.
	/// </summary>
	internal class LocaTable : FontTable2
	{
		public LocaTable(NOTFont font, SfntFontWriter owner)
				: base(font, owner, "loca")
		{
			// Short format is chosen when the source font's field read through hnj is zero.
			this.shortFormat = font.ibj.hnj.owh == 0;
		}

		/// <summary>
		/// Sets length from the entry count, then encodes every offset big-endian into a buffer
		/// padded to a multiple of four.
		/// </summary>
		internal override void WriteData(BigEndianWriter writer)
		{
			uint count = (uint)this.offsets.Length;
			if (this.shortFormat)
			{
				this.length = count * 2U;
			}
			else
			{
				this.length = count * 4U;
			}

			uint paddedLength = this.PaddedLength;
			byte[] bytes = new byte[(int)paddedLength];
			uint[] values = this.offsets;
			int position = 0;
			if (this.shortFormat)
			{
				for (int i = 0; i < count; i++)
				{
					// Short entries hold half the offset in 16 bits, so offset 40 is stored as 20,
					// written as bytes 0 and 20.
					uint value = values[i] / 2U;
					bytes[position++] = (byte)(value >> 8);
					bytes[position++] = (byte)value;
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					uint value = values[i];
					bytes[position++] = (byte)(value >> 24);
					bytes[position++] = (byte)(value >> 16);
					bytes[position++] = (byte)(value >> 8);
					bytes[position++] = (byte)value;
				}
			}

			// The checksum is taken over the padded buffer, whose trailing bytes stay zero.
			this.checksum = FontTable2.ComputeChecksum(bytes);
			writer.WriteBytes(bytes, (int)paddedLength);
		}

		internal uint[] offsets;

		internal bool shortFormat;
	}

	/// <summary>
	/// Orders font tables by tag using string.CompareTo, which sets the order of the directory that
	/// ToBytes writes.
	/// </summary>
	internal struct TableTagComparer : INGreaterThanComparer<FontTable2>
	{
		public bool IsGreaterThan(FontTable2 x, FontTable2 y)
		{
			return x.tag.CompareTo(y.tag) > 0;
		}
	}

	/// <summary>
	/// Holds one output table's tag, source font and directory values; WriteData sets length and
	/// checksum, while ToBytes sets offset.
	/// </summary>
	internal abstract class FontTable2
	{
		protected FontTable2(NOTFont font, SfntFontWriter owner, string tag)
		{
			this.tag = tag;
			this.font = font;
			this.owner = owner;
		}

		abstract internal void WriteData(BigEndianWriter writer);

		/// <summary>
		/// Writes the 16-byte directory entry: tag, checksum, offset and length.
		/// </summary>
		internal void WriteDirectoryEntry(BigEndianWriter writer)
		{
			writer.WriteTag(this.tag);
			writer.WriteUInt32(this.checksum);
			writer.WriteInt32(this.offset);
			writer.WriteUInt32(this.length);
		}

		// The Microsoft "checkSum" computation
		internal static uint ComputeChecksum(byte[] data)
		{
			// Keeps a separate sum for each byte position within a 4-byte word; shifting and
			// adding them equals summing the big-endian 32-bit words with wrap-around. Each pass
			// reads four bytes, so callers pass buffers padded to a multiple of four.
			uint sum0 = 0U, sum1 = 0U, sum2 = 0U, sum3 = 0U;
			int count = data.Length;
			int index = 0;
			while (index < count)
			{
				sum0 += (uint)data[index++];
				sum1 += (uint)data[index++];
				sum2 += (uint)data[index++];
				sum3 += (uint)data[index++];
			}

			return (sum0 << 24) + (sum1 << 16) + (sum2 << 8) + sum3;
		}

		internal uint PaddedLength
		{
			get
			{
				// Rounds up to a multiple of four, so 13 gives 16 and 16 stays 16.
				return (this.length + 3U) & 4294967292U;
			}
		}

		internal SfntFontWriter owner;

		internal string tag;

		internal uint checksum;

		internal int offset;

		internal uint length;

		internal NOTFont font;
	}

	/// <summary>
	/// Copies a source table unchanged, taking its length and checksum from the source font's table
	/// record.
	/// </summary>
	internal class RawTable2 : FontTable2
	{
		public RawTable2(NOTFont font, SfntFontWriter owner, string tag)
				: base(font, owner, tag)
		{ }

		/// <summary>
		/// Moves the shared source reader to the table's offset and writes exactly the recorded
		/// length, without padding.
		/// </summary>
		internal override void WriteData(BigEndianWriter writer)
		{
			TableRecord record = this.font.ibj.cnj((SignatureKind)TagHelper.kuj(this.tag));
			this.length = record.Length;
			this.checksum = record.Checksum;
			this.font.ibj.Offset = record.Offset;
			byte[] bytes = this.font.ibj.ReadBytes((int)record.Length);
			writer.WriteBytes(bytes, (int)this.length);
		}
	}

	/// <summary>
	/// Holds per-glyph outline state: metrics for the current contour index, bounds, curve progress
	/// and outline references.
	/// </summary>
	internal class GlyphOutlineState
	{
		internal int contourIndex;

		internal bool isClosed;

		internal NRangeI[] contourRanges;

		internal bool isOpen;

		internal GlyphComponent glyphData;

		internal GlyphOutline PrimaryEdge;

		internal GlyphOutline SecondaryEdge;

		internal GlyphOutline TertiaryEdge;

		internal GlyphDescription Style;

		internal bool hasPendingCurve;

		internal ChoiceKind lastSegment;

		internal double startX;

		internal double startY;

		internal double endX;

		internal double endY;

		internal NPoint startPoint;

		internal NPoint endPoint;

		internal double minX;

		internal double minY;

		internal double maxX;

		internal double maxY;

		/// <summary>
		/// Reads the advance and offset for contourIndex, then scales the advance values by
		/// scaler.dmi and the offset values by scaler.emi, rounding each product to 64ths.
		/// </summary>
		internal void UpdateBounds(ScaledFont font)
		{
			double scaleX = font.scaler.dmi;
			double scaleY = font.scaler.emi;
			font.GetGlyphAdvance(this.contourIndex, out this.startX, out this.startY);
			font.GetGlyphOffset(this.contourIndex, out this.endX, out this.endY);
			this.minY = Rounding.RoundTo64ths(this.startY * scaleX);
			this.minX = Rounding.RoundTo64ths(this.startX * scaleX);
			this.maxY = Rounding.RoundTo64ths(this.endY * scaleY);
			this.maxX = Rounding.RoundTo64ths(this.endX * scaleY);
		}

		/// <summary>
		/// Copies only metrics, bounds and curve progress; contour ranges, outlines, points and
		/// glyph data stay as they are in the target.
		/// </summary>
		internal void CopyTo(GlyphOutlineState target)
		{
			target.startX = this.startX;
			target.startY = this.startY;
			target.endX = this.endX;
			target.endY = this.endY;
			target.minX = this.minX;
			target.minY = this.minY;
			target.maxX = this.maxX;
			target.maxY = this.maxY;
			target.hasPendingCurve = this.hasPendingCurve;
			target.lastSegment = this.lastSegment;
		}

		/// <summary>
		/// Takes the last two values of the alternate outline array as the Y of startPoint and
		/// endPoint, so that array needs at least two entries.
		/// </summary>
		public void SetEndPoint(TextLayoutState state)
		{
			int count = state.AltOutline.mqi.Length;
			this.startPoint.Y = state.AltOutline.mqi[count - 2];
			this.endPoint.Y = state.AltOutline.mqi[count - 1];
		}
	}

	/// <summary>
	/// Keeps a current state plus the ones saved below it; each Push must be matched by a Pop to
	/// restore the earlier state.
	/// </summary>
	internal class StateStack
	{
		internal StateStack()
		{
			this.stack = new NStack<GlyphOutlineState>(2);
		}

		/// <summary>
		/// Saves the current state, which is null on the first push, before making the new one
		/// current.
		/// </summary>
		internal void Push(GlyphOutlineState state)
		{
			this.stack.Push(this.current);
			this.current = state;
		}

		internal void Pop()
		{
			this.current = this.stack.Pop();
		}

		internal ScaledFont context;

		internal GlyphOutlineState current;

		NStack<GlyphOutlineState> stack;
	}

	/// <summary>
	/// Encodes each UTF-16 character as one byte: codes up to 255 are written directly and anything
	/// else becomes FallbackByte.
	/// </summary>
	internal abstract class SingleByteEncoding : CharMapEncoding
	{
		protected SingleByteEncoding()
		{ }

		/// <summary>
		/// Advances charIndex through the ref parameter and returns the number of bytes written.
		/// </summary>
		public override int GetBytes(char[] chars, ref int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int end = charIndex + charCount;
			int startByteIndex = byteIndex;
			while (charIndex < end)
			{
				char c = chars[charIndex++];
				// Handle surrogate pairs
				if (c >= 55296 && c <= 56319)
				{
					if (charIndex < end)
					{
						// A high surrogate followed by a low surrogate uses up both and writes a
						// single fallback byte; a high surrogate followed by anything else writes
						// the fallback byte and leaves that character for the next pass.
						if (chars[charIndex] >= 56320 && chars[charIndex] <= 57343)
							charIndex++; // Ignore low surrogate
						bytes[byteIndex++] = this.FallbackByte;
						continue;
					}
					else
					{
						// A high surrogate at the very end is not consumed: charIndex is moved
						// back onto it so a later call with more input can pair it.
						charIndex--;
						break;
					}
				}
				// Lone low surrogates are above 255, so they also become the fallback byte.
				if (c > 255)
				{
					bytes[byteIndex++] = this.FallbackByte;
				}
				else
				{
					bytes[byteIndex++] = (byte)c;
				}
			}

			return byteIndex - startByteIndex;
		}

		/// <summary>
		/// Widens each byte to the character with the same code, so one byte always gives one
		/// character, and advances byteIndex past the input.
		/// </summary>
		public override int GetChars(byte[] bytes, ref int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			int end = byteIndex + byteCount;
			while (byteIndex < end)
			{
				chars[charIndex++] = (char)bytes[byteIndex++];
			}

			return byteCount;
		}

		/// <summary>
		/// Fills only codes 0 to 127, each mapped to itself.
		/// </summary>
		protected override char[] BuildCharTable()
		{
			char[] table = new char[128];
			for (int i = 0; i < 128; i++)
			{
				table[i] = (char)i;
			}

			return table;
		}
	}

	/// <summary>
	/// Character-map encodings built from a per-byte character table, with a reverse map from
	/// character to byte that is created on first use.
	/// </summary>
	internal abstract class CharMapEncoding : NEncoding
	{
		protected CharMapEncoding()
		{ }

		protected abstract char[] BuildCharTable();

		/// <summary>
		/// The byte count is the number of code points, which matches one output byte per character
		/// or surrogate pair.
		/// </summary>
		public override int GetByteCount(char[] chars, ref int charIndex, int charCount)
		{
			return Utf16EncodingBase.CountCodePoints(chars, ref charIndex, charCount);
		}

		/// <summary>
		/// One byte always decodes to one character, so the count is the byte count and the index
		/// moves past all of them.
		/// </summary>
		public override int GetCharCount_Test(byte[] bytes, ref int byteIndex, int byteCount)
		{
			byteIndex += byteCount;
			return byteCount;
		}

		/// <summary>
		/// Builds the table once, on first use, and returns the same array afterwards.
		/// </summary>
		public char[] CharTable
		{
			get
			{
				if (this.charTable == null)
				{
					this.charTable = this.BuildCharTable();
				}

				return this.charTable;
			}
		}

		/// <summary>
		/// Inverts CharTable: each character maps to its byte position; the index is cast to byte,
		/// so positions wrap above 255.
		/// </summary>
		public NMap<char, byte> CharToByteMap
		{
			get
			{
				if (this.charToByteMap == null)
				{
					char[] table = this.CharTable;
					int count = table.Length;
					bool allowDuplicates = this.AllowDuplicateChars;
					NMap<char, byte> map = new NMap<char, byte>(count);
					for (int i = 0; i < count; i++)
					{
						char c = table[i];
						// For a character that occurs more than once, the first position is kept
						// unless both AllowDuplicateChars and PreferLaterDuplicate are true; both
						// default to true, so a character at positions 3 and 7 maps to 7.
						if (!map.Contains(c))
						{
							map.Add(c, (byte)i);
						}
						else if (allowDuplicates && this.PreferLaterDuplicate(c))
						{
							map[c] = (byte)i;
						}
					}

					this.charToByteMap = map;
				}

				return this.charToByteMap;
			}
		}

		protected virtual bool AllowDuplicateChars
		{
			get
			{
				return true;
			}
		}

		protected virtual bool PreferLaterDuplicate(char c)
		{
			return true;
		}

		/// <summary>
		/// Creates the shared array of encoding instances on first access and returns the same
		/// array afterwards.
		/// </summary>
		public static NEncoding[] RegisteredEncodings
		{
			get
			{
				if (CharMapEncoding.registeredEncodings == null)
				{
					CharMapEncoding.registeredEncodings = new NEncoding[]
										  {
												  AsciiEncoding.Instance,
												  CentralEuropeanEncodingHolder.wnl,
												  Koi8rEncodingHolder.nol,
												  Latin1Encoding.Instance,
												  CyrillicEncodingHolder.jpl,
												  cnl.dnl,
												  tnl.unl,
												  aol.bol,
												  eol.fol,
												  iol.jol,
												  ool.pol,
												  qol.rol,
												  vol.wol,
												  apl.bpl,
												  cpl.dpl,
												  WesternEuropeanWindowsEncodingHolder.lpl,
												  enl.fnl,
												  xnl.ynl,
												  col.dol,
												  gol.hol,
												  kol.lol,
												  sol.uol,
												  xol.yol,
												  gpl.hpl
										  };
				}

				return CharMapEncoding.registeredEncodings;
			}
		}

		char[] charTable;

		NMap<char, byte> charToByteMap;

		static NEncoding[] registeredEncodings;
	}
}

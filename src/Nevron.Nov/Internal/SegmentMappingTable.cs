/*
 * Maps characters to glyph indices through sorted segments, each covering codes Major..Minor with
 * a Delta and a halved range offset stored in Flags. Read fills the segments and the glyph ID
 * array. GetGlyph and GetGlyphs cache the last segment used in CurrentSegment, so nearby
 * characters skip the binary search in FindSegment. Segments with zero Flags add Delta to the
 * character; the others look the glyph up in GlyphIdArray.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class SegmentMappingTable : CmapSubtable
	{
		public ushort SegCountX2;

		public ushort SearchRange;

		public ushort EntrySelector;

		public ushort RangeShift;

		public Header[] Segments;

		public Header CurrentSegment;

		public ushort[] GlyphIdArray;

		public int GlyphIdArrayBase;

		public SegmentMappingTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override ushort GetGlyph(char character)
		{
			ushort[] glyphIds = GlyphIdArray;
			int segmentCount = Segments.Length;
			Header segment = CurrentSegment;
			// The cached segment is tried first; only a miss triggers the search, and the found
			// segment is kept for the next call.
			if (character < segment.Major || character > segment.Minor)
			{
				if (!FindSegment(character, ref segment))
				{
					return 0;
				}
				CurrentSegment = segment;
			}
			if (segment.Flags == 0)
			{
				return (ushort)(character + segment.Delta);
			}
			// Length holds the segment's index and Flags its range offset in words, so character +
			// rangeOffset equals Flags + (character - Major) - (segmentCount - index). For
			// example, with 4 segments, segment 1 with Flags 5 and Major 0x41, character 0x43
			// gives 5 + 2 - 3 = 4.
			int rangeOffset = segment.Flags - segment.Major - segmentCount + segment.Length;
			int glyphIdIndex = character + rangeOffset;
			if (glyphIdIndex < 0 || glyphIdIndex >= glyphIds.Length)
			{
				return 0;
			}
			ushort glyphId = glyphIds[glyphIdIndex];
			// A zero entry stays 0 instead of having Delta added.
			if (glyphId == 0)
			{
				return 0;
			}
			// The sum wraps to 16 bits through the ushort cast.
			return (ushort)(glyphId + segment.Delta);
		}

		public override void GetGlyphs(char[] characters, ushort[] glyphs, NRangeI range, int index)
		{
			ushort[] glyphIds = GlyphIdArray;
			int segmentCount = Segments.Length;
			Header segment = CurrentSegment;
			int end = range.End;
			int current = range.Begin;
			while (current <= end)
			{
				char character = characters[current];
				if (character < segment.Major || character > segment.Minor)
				{
					if (!FindSegment(character, ref segment))
					{
						// A character in no segment gives glyph 0. segment keeps the last entry
						// FindSegment probed, which is still a valid range to test the next
						// character against.
						glyphs[index++] = 0;
						current++;
						continue;
					}
				}
				// Extends the run while the following characters stay in the same segment, so the
				// segment test runs once per run instead of once per character.
				int runEnd = current + 1;
				ushort firstCode = segment.Major;
				ushort lastCode = segment.Minor;
				while (runEnd <= end)
				{
					char next = characters[runEnd];
					if (next < firstCode || next > lastCode)
					{
						break;
					}
					runEnd++;
				}
				// Delta is cast to ushort so that the addition wraps modulo 65536; for example,
				// character 0x41 with Delta -0x20 gives 0x21.
				ushort delta = (ushort)segment.Delta;
				if (segment.Flags == 0)
				{
					while (current < runEnd)
					{
						glyphs[index++] = (ushort)(characters[current] + delta);
						current++;
					}
				}
				else
				{
					int rangeOffset = segment.Flags - segment.Major - segmentCount + segment.Length;
					while (current < runEnd)
					{
						int glyphIdIndex = characters[current] + rangeOffset;
						ushort glyphId = (glyphIdIndex < 0 || glyphIdIndex >= glyphIds.Length) ? (ushort)0 : glyphIds[glyphIdIndex];
						if (glyphId == 0)
						{
							glyphs[index++] = 0;
						}
						else
						{
							glyphs[index++] = (ushort)(glyphId + delta);
						}
						current++;
					}
				}
			}
			// The last segment used is cached for the next call.
			CurrentSegment = segment;
		}

		/// <summary>
		/// Binary search over segments sorted by code. low and high converge on one candidate,
		/// which is checked at the end, and on success the segment is written back through ref. For
		/// example, with segments 0x20–0x7E, 0xA0–0xFF and 0xFFFF–0xFFFF, character 0xB0 matches at
		/// middle 1.
		/// </summary>
		internal bool FindSegment(char character, ref Header segment)
		{
			Header[] segments = Segments;
			int count = segments.Length;
			if (count == 0)
			{
				return false;
			}
			int low = 0;
			int high = count - 1;
			while (low < high)
			{
				int middle = (low + high) / 2;
				segment = segments[middle];
				if (character >= segment.Major)
				{
					if (character <= segment.Minor)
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
			segment = segments[low];
			if (character >= segment.Major && character <= segment.Minor)
			{
				return true;
			}
			return false;
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Format = reader.ReadUInt16BE();
			Length = reader.ReadUInt16BE();
			Language = reader.ReadUInt16BE();
			SegCountX2 = reader.ReadUInt16BE();
			SearchRange = reader.ReadUInt16BE();
			EntrySelector = reader.ReadUInt16BE();
			RangeShift = reader.ReadUInt16BE();
			int segmentCount = SegCountX2 / 2;
			Header[] segments = new Header[segmentCount];
			Segments = segments;
			// Subtracts 16 fixed bytes and 8 bytes per segment from Length and halves the rest;
			// for example, Length 100 with 4 segments gives (100 - 48) / 2 = 26.
			GlyphIdArrayBase = (int)((long)Length - (16 + 8 * segmentCount)) / 2;
			for (int i = 0; i < segmentCount; i++)
			{
				segments[i].Minor = reader.ReadUInt16BE();
			}
			// Consumes the two-byte pad between the Minor and Major arrays so the following reads
			// line up.
			int reservedPad = reader.ReadUInt16BE();
			for (int i = 0; i < segmentCount; i++)
			{
				segments[i].Major = reader.ReadUInt16BE();
			}
			for (int i = 0; i < segmentCount; i++)
			{
				segments[i].Delta = reader.ReadInt16BE();
			}
			for (int i = 0; i < segmentCount; i++)
			{
				segments[i].Flags = reader.ReadUInt16BE();
			}
			int glyphIdCount = 0;
			for (int i = 0; i < segmentCount; i++)
			{
				Header segment = segments[i];
				// Length is reused to hold the segment's index, and Flags is halved from bytes to
				// words. Both feed the range offset formula used in the lookups.
				segment.Length = i;
				segment.Flags /= 2;
				segments[i] = segment;
				// Only segments with a range offset add their code count to the glyph IDs read;
				// for example, Major 0x41 and Minor 0x5A add 26.
				if (segment.Flags != 0)
				{
					glyphIdCount += segment.Minor - segment.Major + 1;
				}
			}
			ushort[] glyphIds = new ushort[glyphIdCount];
			GlyphIdArray = glyphIds;
			for (int i = 0; i < glyphIdCount; i++)
			{
				glyphIds[i] = reader.ReadUInt16BE();
			}
			// Starts the cache at the first segment, which requires at least one segment to exist.
			CurrentSegment = segments[0];
		}
	}
}

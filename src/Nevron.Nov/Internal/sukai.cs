/*
 * Supports glyph rasterization and text shaping for the font engine. SpanAccumulator gathers
 * per-cell coverage for one scanline from segment samples, and SpanEmitter turns the clamped
 * coverage into filled spans on a BitmapCanvas, then clears the cells for the next row.
 * CoverageBuffer writes and tests coverage directly in a glyph bitmap. GlyphMap subclasses map
 * character codes to glyph ids, either by a dense range or by sorted segments, and CmapBuilder and
 * the tag tables feed the shaping step. FeatureShaper runs substitution and then positioning
 * lookups under a lock on the font, ArabicShaper marks joining forms, and PositionAdjuster lays
 * out pen positions and snaps them to pixels afterwards.
 */
using Nevron.Nov;
using Nevron.Nov.Graphics;
using System;
using Nevron.Nov.TrueType;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Text;
namespace  Nevron.Nov.Internal
{
	/// <summary>
	/// Writes and tests coverage bytes in the pixel array of one GlyphBitmap. SetBitmap must be
	/// called before any other member, since they all read the stored bitmap.
	/// </summary>
	internal class CoverageBuffer
	{
		private GlyphBitmap bitmap;
		private byte[] pixels;
		public CoverageBuffer()
		{
			
		}
		public void SetBitmap(GlyphBitmap value)
		{
			this.bitmap = value;
			// The pixel array is cached so that ApplyVerticalCover writes straight into the
			// bitmap's own buffer.
			this.pixels = value.mcg;
		}
		/// <summary>
		/// Raises coverage in column x to at least cover over a run of rows. It keeps the larger of
		/// the old and new values, so overlapping edges never lower a pixel.
		/// </summary>
		public void ApplyVerticalCover(int x, byte cover, int fromY, int toY)
		{
			// The y values are flipped against kcg, so input row 0 maps to the last array row; for
			// example, with kcg 10, fromY 2 becomes 7.
			fromY = this.bitmap.kcg - fromY - 1;
			toY = this.bitmap.kcg - toY - 1;
			// After flipping, the range may run backwards, so it is reordered. The loop then
			// covers fromY up to, but not including, toY.
			if (fromY > toY)
			{
				int temp = fromY;
				fromY = toY;
				toY = temp;
			}
			// jcg is the row stride, so each step moves down one row in the same column.
			int offset = fromY * this.bitmap.jcg + x;
			byte[] data = this.pixels;
			for (int i = fromY; i < toY; i++)
			{
				if (data[offset] < cover)
				{
					data[offset] = cover;
				}
				offset += this.bitmap.jcg;
			}
		}
		/// <summary>
		/// Reports whether the pixel at (x, y) has any coverage. Coordinates outside the bitmap
		/// count as covered, so callers see the border as filled. Unlike ApplyVerticalCover, y is
		/// not flipped here.
		/// </summary>
		public bool IsCovered(int x, int y)
		{
			if (x < 0 || x >= this.bitmap.jcg || y < 0 || y >= this.bitmap.kcg)
			{
				return true;
			}
			return this.pixels[y * this.bitmap.jcg + x] > 0;
		}
		/// <summary>
		/// Only the bitmap reference is dropped; the cached pixel array stays until the next
		/// SetBitmap.
		/// </summary>
		public void Release()
		{
			this.bitmap = null;
		}
	}
	internal class SpanEmitter : SpanAccumulator
	{
		private BitmapCanvas canvas;
		public SpanEmitter(int width, BitmapCanvas canvas): base(width)
		{
			this.canvas = canvas;
		}
		/// <summary>
		/// Merges neighbouring cells with the same clamped coverage into one span, skips
		/// zero-coverage runs, then zeroes the cells it used so the next row starts empty.
		/// scanlineY serves as the number of cells in the row. Example: cells 0, 16, 16, 300, 0
		/// with scanlineY 5 give spans [1,3) at 16 and [3,4) at 255.
		/// </summary>
		public override void ProcessRow(int row)
		{
			// Coverage is clamped to 255 because several segments touching one cell can sum past a
			// byte.
			int cover = (this.CoverCells[0] <= 255) ? this.CoverCells[0] : 255;
			int spanStart = 0;
			for (int i = 1; i < this.scanlineY; i++)
			{
				int cellCover = this.CoverCells[i];
				if (cellCover > 255)
				{
					cellCover = 255;
				}
				if (cellCover != cover)
				{
					if (cover != 0)
					{
						this.canvas.FillSpan(row, (byte)cover, spanStart, i);
					}
					cover = cellCover;
					spanStart = i;
				}
			}
			// The trailing span is emitted here because the loop only flushes a span when the
			// value changes.
			if (cover != 0 && spanStart != this.scanlineY)
			{
				this.canvas.FillSpan(row, (byte)cover, spanStart, this.scanlineY);
			}
			for (int i = 0; i < this.scanlineY; i++)
			{
				this.CoverCells[i] = 0;
			}
		}
	}
	/// <summary>
	/// Accumulates, per horizontal cell, how much of a scanline the segments cover, at 16 sub-units
	/// per cell.
	/// </summary>
	internal abstract class SpanAccumulator : Rasterizer
	{
		internal int[] CoverCells;
		public SpanAccumulator(int width): base(width)
		{
			this.CoverCells = new int[width];
		}
		/// <summary>
		/// Splits the extent from start.Time to end.Time into cells of 16 units. It adds partial
		/// cover to both end cells and 16 to each cell in between. Example: 20 to 53 gives cell 1 a
		/// cover of 16-4=12, cell 2 a cover of 16 and cell 3 a cover of 5. When both ends fall in
		/// one cell, only the rounded width is added to that cell.
		/// </summary>
		public override void ProcessSegment(GlyphRasterizer rasterizer, int row, double y, Sample start, Sample end)
		{
			// Times are in sixteenths of a cell, so dividing by 16 and truncating gives the cell
			// index.
			int startCell = (int)((double)start.Time / 16.0);
			int endCell = (int)((double)end.Time / 16.0);
			int[] cells = this.CoverCells;
			try
			{
				if (startCell != endCell)
				{
					int startCover = 16 - (int)((double)start.Time - (double)startCell * 16.0 + 0.5);
					int endCover = (int)((double)end.Time - (double)endCell * 16.0 + 0.5);
					cells[startCell] += startCover;
					for (int i = startCell + 1; i < endCell; i++)
					{
						cells[i] += 16;
					}
					// The end cell can lie at or past the row width when a segment reaches the
					// right edge, so it is written only when in range.
					if (endCell < this.scanlineY)
					{
						cells[endCell] += endCover;
					}
				}
				else
				{
					if (startCell < this.scanlineY)
					{
						cells[startCell] += (int)(end.Time - start.Time + 0.5);
					}
				}
			}
			catch (global::System.Exception ex)
			{
				// Any exception is written to the trace and the segment is skipped, so one failing
				// segment does not stop the row.
				NTrace.WriteException("ProcessSpan failed.", ex);
			}
		}
	}
	/// <summary>
	/// Maps character codes to glyph ids. Count, ToList and ContainsGlyph let callers list or
	/// search the mapping.
	/// </summary>
	internal abstract class GlyphMap
	{
		public abstract int Count
		{
			get;
		}
		public abstract bool TryGetGlyph(ushort code, out ushort glyph);
		public abstract NList<CodeMapping> ToList();
		public abstract bool ContainsGlyph(ushort value);
	}
	/// <summary>
	/// Maps a contiguous run of codes starting at firstCode, one glyph per code, so a lookup is a
	/// single subtraction.
	/// </summary>
	internal class RangeGlyphMap : GlyphMap
	{
		private int first;
		private int last;
		private ushort[] glyphs;
		public RangeGlyphMap(ushort firstCode, ushort[] glyphs)
		{
			this.first = (int)firstCode;
			// last is inclusive: firstCode 65 with 3 glyphs covers codes 65 to 67.
			this.last = (int)firstCode + glyphs.Length - 1;
			this.glyphs = glyphs;
		}
		public override int Count
		{
			get
			{
				return this.glyphs.Length;
			}

		}
		public override bool TryGetGlyph(ushort code, out ushort glyph)
		{
			if ((int)code >= this.first && (int)code <= this.last)
			{
				glyph = this.glyphs[(int)code - this.first];
				return true;
			}
			glyph = 0;
			return false;
		}
		public override NList<CodeMapping> ToList()
		{
			int count = this.glyphs.Length;
			NList<CodeMapping> list = new NList<CodeMapping>();
			for (int i = 0; i < count; i++)
			{
				list.Add(new CodeMapping((ushort)(this.first + i), this.glyphs[i]));
			}
			return list;
		}
		/// <summary>
		/// This is a linear scan because the array is indexed by code, not by glyph.
		/// </summary>
		public override bool ContainsGlyph(ushort value)
		{
			int count = this.glyphs.Length;
			for (int i = 0; i < count; i++)
			{
				if (this.glyphs[i] == value)
				{
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Maps codes through segments. Each segment covers yoe to ape inclusive and gives every code
	/// in it the single glyph bpe.
	/// </summary>
	internal class SegmentGlyphMap : GlyphMap
	{
		private GlyphRange[] ranges;
		public SegmentGlyphMap(GlyphRange[] ranges)
		{
			this.ranges = ranges;
		}
		/// <summary>
		/// Counts segments, not codes.
		/// </summary>
		public override int Count
		{
			get
			{
				return this.ranges.Length;
			}

		}
		/// <summary>
		/// Binary search that needs ranges sorted by yoe and not overlapping. It returns early when
		/// a middle segment holds the code, otherwise narrows to one candidate at low and checks it
		/// last. Example: ranges [10..20] and [30..40] with code 35: middle 0 ends above 35, so low
		/// becomes 1; the loop ends, and array[1] contains 35.
		/// </summary>
		public override bool TryGetGlyph(ushort code, out ushort glyph)
		{
			GlyphRange[] array = this.ranges;
			int count = array.Length;
			if (count == 0)
			{
				glyph = 0;
				return false;
			}
			int low = 0;
			int high = count - 1;
			while (low < high)
			{
				int middle = (low + high) / 2;
				GlyphRange range = array[middle];
				if (code >= range.yoe)
				{
					if (code <= range.ape)
					{
						glyph = range.bpe;
						return true;
					}
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}
			GlyphRange lastRange = array[low];
			if (code >= lastRange.yoe && code <= lastRange.ape)
			{
				glyph = lastRange.bpe;
				return true;
			}
			glyph = 0;
			return false;
		}
		/// <summary>
		/// Expands each segment into one mapping per code, so the list can be far longer than
		/// Count.
		/// </summary>
		public override NList<CodeMapping> ToList()
		{
			int count = this.ranges.Length;
			NList<CodeMapping> list = new NList<CodeMapping>();
			for (int i = 0; i < count; i++)
			{
				GlyphRange range = this.ranges[i];
				for (int code = range.yoe; code <= range.ape; code++)
				{
					list.Add(new CodeMapping((ushort)code, range.bpe));
				}
			}
			return list;
		}
		public override bool ContainsGlyph(ushort value)
		{
			int count = this.ranges.Length;
			for (int i = 0; i < count; i++)
			{
				GlyphRange range = this.ranges[i];
				if (range.bpe == value)
				{
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Plain value record of index, start, length, level, advance and offset, filled in by the
	/// constructor.
	/// </summary>
	internal struct LayoutEntry
	{
		internal int Index;
		internal int Start;
		internal int Length;
		internal int Level;
		internal double Advance;
		internal double Offset;
		public LayoutEntry(int index, int start, int length, int level, double advance, double offset)
		{
			this.Index = index;
			this.Start = start;
			this.Length = length;
			this.Level = level;
			this.Advance = advance;
			this.Offset = offset;
		}
	}
	/// <summary>
	/// Builds a lookup from each character code to an array of glyph ids taken from a CmapTable.
	/// </summary>
	internal class CmapBuilder
	{
		internal NMap<ushort, ushort[]> CodeToGlyphs;
		public CmapBuilder(CmapTable table)
		{
			this.CodeToGlyphs = new NMap<ushort, ushort[]>();
			// A null table leaves the map empty rather than failing.
			if (table == null)
			{
				return;
			}
			// The ycg array of each of the iwg records is collected first, so the mappings can
			// refer to them by position.
			int count = table.iwg;
			NList<ushort[]> glyphLists = new NList<ushort[]>();
			for (int i = 0; i < count; i++)
			{
				GlyphRecord record = table.bwg(i);
				glyphLists.Add(record.ycg);
			}
			NList<CodeMapping> mappings = table.scg.bqd;
			count = mappings.ItemCount;
			for (int j = 0; j < count; j++)
			{
				CodeMapping mapping = mappings.Storage[j];
				// GlyphIndex here selects a record from the list built above.
				this.CodeToGlyphs.Add(mapping.Code, glyphLists.Storage[(int)mapping.GlyphIndex]);
			}
		}
	}
	/// <summary>
	/// Holds one chained-context rule: glyph sequences for input, backtrack and lookahead, plus the
	/// lookup actions to run on a match.
	/// </summary>
	internal class ContextualRule
	{
		public ushort[] InputGlyphs;
		public ushort[] BacktrackGlyphs;
		public ushort[] LookaheadGlyphs;
		public LookupAction[] Actions;
		public ContextualRule(ushort[] inputGlyphs, ushort[] backtrackGlyphs, ushort[] lookaheadGlyphs, LookupAction[] actions)
		{
			this.InputGlyphs = inputGlyphs;
			this.BacktrackGlyphs = backtrackGlyphs;
			this.LookaheadGlyphs = lookaheadGlyphs;
			this.Actions = actions;
		}
		/// <summary>
		/// Checks the input sequence backward from the cursor, then resets the cursor, steps one
		/// glyph and checks the backtrack and then the lookahead sequence forward. A failed step,
		/// or no glyph to step to, returns false. Each sequence is matched through its own
		/// GlyphMap.
		/// </summary>
		public bool Matches(GlyphSequenceCursor cursor, GlyphMap inputMap, GlyphMap backtrackMap, GlyphMap lookaheadMap)
		{
			if (!cursor.MatchesBackwardWithMap(inputMap, this.InputGlyphs))
			{
				return false;
			}
			cursor.Reset();
			if (cursor.Next() == -1)
			{
				return false;
			}
			if (!cursor.MatchesForwardWithMap(backtrackMap, this.BacktrackGlyphs))
			{
				return false;
			}
			if (!cursor.MatchesForwardWithMap(lookaheadMap, this.LookaheadGlyphs))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Ordering key for lookups. Source and Sequence are carried along, but IsBefore compares only
	/// Priority and the lookup's Index.
	/// </summary>
	internal struct SortKey
	{
		internal int Priority;
		internal uint Sequence;
		internal FeatureTag Source;
		internal Lookup Metrics;
		internal SortKey(FeatureTag source, int priority, uint sequence, Lookup metrics)
		{
			this.Priority = priority;
			this.Source = source;
			this.Sequence = sequence;
			this.Metrics = metrics;
		}
		/// <summary>
		/// Returns true when this key comes first. With usePriority, the higher Priority wins; on
		/// equal priority, or without it, the higher Metrics.Index wins. For example, priorities 3
		/// and 1 give true, and equal priorities with indexes 2 and 5 give false.
		/// </summary>
		public bool IsBefore(SortKey other, bool usePriority)
		{
			if (usePriority)
			{
				int difference = this.Priority - other.Priority;
				if (difference != 0)
				{
					return difference > 0;
				}
			}
			return this.Metrics.Index - other.Metrics.Index > 0;
		}
	}
	/// <summary>
	/// Pairs a tag with a value; in the feature tables the value is a bit mask.
	/// </summary>
	internal struct TagEntry
	{
		internal uint Tag;
		internal uint Value;
		public TagEntry(uint tag, uint value)
		{
			this.Tag = tag;
			this.Value = value;
		}
	}
	/// <summary>
	/// Small table of tag entries searched linearly in order, so when tags repeat the first entry
	/// wins.
	/// </summary>
	internal class TagTable
	{
		internal bool Required;
		internal TagEntry[] Entries;
		public TagTable(bool required, TagEntry[] entries)
		{
			this.Required = required;
			this.Entries = entries;
		}
		public bool Contains(uint tag)
		{
			return this.IndexOf(tag) != -1;
		}
		/// <summary>
		/// A missing tag yields value 0 and false, so callers must check the result rather than the
		/// value.
		/// </summary>
		public bool TryGetValue(uint tag, out uint value)
		{
			int index = this.IndexOf(tag);
			if (index == -1)
			{
				value = 0u;
				return false;
			}
			value = this.Entries[index].Value;
			return true;
		}
		public int IndexOf(uint tag)
		{
			int count = this.Entries.Length;
			for (int i = 0; i < count; i++)
			{
				if (this.Entries[i].Tag == tag)
				{
					return i;
				}
			}
			return -1;
		}
	}
	/// <summary>
	/// A FontTable with no data of its own: Read does nothing, and Source returns the reader passed
	/// in.
	/// </summary>
	internal class FontlessRun : FontTable
	{
		private FontFileReader reader;
		public FontlessRun(FontFileReader reader): base(null, 0u)
		{
			this.reader = reader;
		}
		public override void Read()
		{
		}
		protected override FontFileReader Source
		{
			get
			{
				return this.reader;
			}

		}
	}
	/// <summary>
	/// Turns the glyph advances and offsets of an NGlyphRun into positions, and can snap them to
	/// whole pixels and pick bitmap variants. Apply and ApplyRange lay out positions;
	/// ApplyConditional only adjusts positions already laid out.
	/// </summary>
	internal abstract class PositionAdjuster
	{
		public static void Apply(AlignKind kind, NGlyphRun run)
		{
			if (run.GlyphCount == 0)
			{
				return;
			}
			// last is inclusive, so the whole run is 0 to GlyphCount - 1.
			PositionAdjuster.ApplyRange(kind, run, 0, run.GlyphCount - 1);
		}
		public static void ApplyRange(AlignKind kind, NGlyphRun run, int first, int last)
		{
			if (run.GlyphCount == 0)
			{
				return;
			}
			switch (kind)
			{
			// Value0 keeps unsnapped positions; Value1 and Value2 lay out and then snap to pixels.
			case AlignKind.Value0:
				PositionAdjuster.LayoutPositions(run, first, last, true);
				return;
			case AlignKind.Value1:
				PositionAdjuster.LayoutPositions(run, first, last, false);
				PositionAdjuster.SnapToPixels(run, first, last);
				return;
			case AlignKind.Value2:
				PositionAdjuster.LayoutPositions(run, first, last, false);
				PositionAdjuster.SnapToPixels(run, first, last);
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Post-layout step: Value2 snaps to pixels, and Value1 snaps and then adjusts the spacing
		/// between glyphs.
		/// </summary>
		public static void ApplyConditional(AlignKind kind, NGlyphRun run, int first, int last, bool conditional)
		{
			if (run.GlyphCount == 0)
			{
				return;
			}
			switch (kind)
			{
			case AlignKind.Value2:
				PositionAdjuster.SnapToPixels(run, first, last);
				return;
			case AlignKind.Value1:
				PositionAdjuster.AdjustSpacing(run, first, last);
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Walks glyphs left to right with a pen, skipping deleted ones, and sets each position to
		/// the pen plus its pre-offset. The pen advances by skj times the layout scale hme plus the
		/// post-offset. Both position arrays are then copied to Ends and YEnds, so snapping starts
		/// from the unsnapped values.
		/// </summary>
		private static void LayoutPositions(NGlyphRun run, int first, int last, bool precise)
		{
			double pen = 0.0;
			double[] positions = run.Positions;
			double[] yPositions = run.YPositions;
			double[] ends = run.Ends;
			double[] yEnds = run.YEnds;
			double[] preOffsets = run.PreOffsets;
			double[] yOffsets = run.YOffsets;
			double[] postOffsets = run.PostOffsets;
			GlyphInfo[] glyphs = run.Glyphs;
			bool[] deleted = run.IsDeleted;
			int[] displacements = run.Displacements;
			double scale = run.Layout.hme;
			for (int i = first; i <= last; i++)
			{
				if (!deleted[i])
				{
					int displacement = displacements[i];
					// A non-zero displacement links this glyph to another. The chain is followed
					// to a zero displacement, summing each glyph's offsets, and a backward step
					// subtracts the target's scaled advance. The chain must end at a zero
					// displacement or the loop does not stop. Example: displacement -1 from glyph
					// 5, with target advance 10 and scale 1, gives x = preOffsets[5] - 10 +
					// preOffsets[4].
					if (displacement != 0)
					{
						int target = i + displacement;
						double x = preOffsets[i];
						double y = yOffsets[i];
						while (displacement != 0)
						{
							if (displacement < 0)
							{
								x -= (double)glyphs[target].skj * scale;
							}
							x += preOffsets[target];
							y += yOffsets[target];
							displacement = displacements[target];
							target += displacement;
						}
						positions[i] = pen + x;
						yPositions[i] = y;
					}
					else
					{
						positions[i] = pen + preOffsets[i];
						yPositions[i] = yOffsets[i];
					}
					// The pen advances for linked glyphs too, so a glyph with its own advance
					// still moves the later glyphs.
					pen += (double)glyphs[i].skj * scale + postOffsets[i];
				}
			}
			int count = last - first + 1;
			global::System.Array.Copy(positions, first, ends, first, count);
			global::System.Array.Copy(yPositions, first, yEnds, first, count);
		}
		/// <summary>
		/// Converts Ends to whole pixels. Glyphs without xkj are truncated. For glyphs with xkj,
		/// the position is rounded and the bitmap origin icg.X subtracted, so the bitmap lands on
		/// the pixel grid.
		/// </summary>
		private static void SnapToPixels(NGlyphRun run, int first, int last)
		{
			bool[] deleted = run.IsDeleted;
			double[] ends = run.Ends;
			double[] yEnds = run.YEnds;
			double[] positions = run.Positions;
			double[] yPositions = run.YPositions;
			byte[] variants = run.VariantIndices;
			GlyphInfo[] glyphs = run.Glyphs;
			int currentLevel = -1;
			double step = 1.0;
			double halfStep = 1.0;
			int lastVariant = 0;
			// With layout hinting level 1, every glyph uses variant 0 and both axes are rounded;
			// the variants are cleared first.
			if (run.Layout.ime.hintingLevel == 1)
			{
				global::System.Array.Clear(variants, first, last - first + 1);
				for (int i = first; i <= last; i++)
				{
					if (!deleted[i])
					{
						GlyphInfo glyph = glyphs[i];
						if (!glyph.xkj)
						{
							ends[i] = (double)((int)positions[i]);
							yEnds[i] = (double)((int)yPositions[i]);
						}
						else
						{
							// A bitmap missing from the cache is produced on demand by jjj for
							// that variant.
							GlyphBitmap bitmap = glyph.elj[0];
							if (bitmap == null)
							{
								bitmap = glyph.jjj((byte)0);
							}
							ends[i] = (double)((int)(positions[i] + 0.5)) - (double)bitmap.icg.X;
							yEnds[i] = (double)((int)(yPositions[i] + 0.5));
						}
					}
				}
				return;
			}
			// Otherwise each glyph picks one of hintingLevel sub-pixel variants from the fraction
			// of its position.
			for (int j = first; j <= last; j++)
			{
				if (!deleted[j])
				{
					GlyphInfo glyph = glyphs[j];
					if (!glyph.xkj)
					{
						ends[j] = (double)((int)positions[j]);
					}
					else
					{
						double position = positions[j];
						double pixel = (double)((int)(position + 0.5));
						byte level = glyph.rkj.hintingLevel;
						int variant;
						if (level > 1)
						{
							// fraction is the position minus the rounded pixel, in -0.5..0.5, and
							// is moved into 0..1 when negative. Step values are recomputed only
							// when the level changes between glyphs.
							double fraction = position - pixel;
							if ((int)level != currentLevel)
							{
								currentLevel = (int)level;
								step = 1.0 / (double)level;
								halfStep = step * 0.5;
								lastVariant = currentLevel - 1;
							}
							if (fraction < 0.0)
							{
								pixel -= 1.0;
								fraction += 1.0;
							}
							// slot counts steps from the first variant's centre. Example: level 4
							// gives step 0.25 and half step 0.125; position 10.3 rounds to 10,
							// fraction 0.3 gives slot 0.7, which rounds to variant 1. Position
							// 10.05 gives slot -0.3, so the last variant of the previous pixel is
							// used: variant 3 at pixel 9.
							double slot = (fraction - halfStep) / step;
							if (slot < 0.0)
							{
								variant = lastVariant;
								pixel -= 1.0;
							}
							else
							{
								variant = (int)((byte)(slot + 0.5));
							}
						}
						else
						{
							variant = 0;
						}
						variants[j] = (byte)variant;
						GlyphBitmap bitmap = glyph.elj[variant];
						if (bitmap == null)
						{
							bitmap = glyph.jjj((byte)variant);
						}
						ends[j] = pixel - (double)bitmap.icg.X;
						yEnds[j] = (double)((int)(yPositions[j] + 0.5));
					}
				}
			}
		}
		/// <summary>
		/// Snaps first, then walks the non-deleted glyphs with no displacement, carrying a running
		/// whole-pixel shift that is added to each one's end. A glyph without xkj whose skj is
		/// above 2 lowers the shift by one while it is above minShift. After a glyph with xkj that
		/// CanFitBefore rejects, the shift grows while CanMergeWith allows, up to maxShift.
		/// </summary>
		private static void AdjustSpacing(NGlyphRun run, int first, int last)
		{
			bool[] deleted = run.IsDeleted;
			int[] displacements = run.Displacements;
			double[] ends = run.Ends;
			GlyphInfo[] glyphs = run.Glyphs;
			PositionAdjuster.SnapToPixels(run, first, last);
			double shift = 0.0;
			double maxShift = 2.0;
			double minShift = -2.0;
			int previous = -1;
			int index;
			// Finds the first undisplaced glyph as the reference, and index is moved past it
			// before the break. With none, nothing changes beyond the snapping.
			for (index = 0; index <= last; index++)
			{
				if (!deleted[index])
				{
					if (displacements[index] == 0)
					{
						previous = index;
						index++;
						break;
					}
				}
			}
			if (previous == -1)
			{
				return;
			}
			while (index <= last)
			{
				if (!deleted[index] && displacements[index] == 0)
				{
					GlyphInfo glyph = glyphs[index];
					if (!glyph.xkj && glyph.skj > 2.0)
					{
						if (shift > minShift)
						{
							shift -= 1.0;
						}
						else
						{
							if (shift < 0.0)
							{
								shift += 1.0;
							}
						}
					}
					else
					{
						if (glyphs[previous].xkj && !run.CanFitBefore(previous, index))
						{
							if (run.CanMergeWith(previous, index, shift))
							{
								while (shift < maxShift)
								{
									if (!run.CanMergeWith(previous, index, shift))
									{
										break;
									}
									shift += 1.0;
								}
							}
						}
					}
					ends[index] += shift;
					previous = index;
				}
				index++;
			}
		}
	}
	/// <summary>
	/// Splits a CharClass array into maximal runs of one class; sgo, tgo and ugo join whatever run
	/// they fall in.
	/// </summary>
	internal struct RunSplitter
	{
		internal CharClass[] Classes;
		internal int Position;
		internal int End;
		public RunSplitter(CharClass[] classes, int end)
		{
			this.Classes = classes;
			this.Position = 0;
			this.End = end;
		}
		public void Reset()
		{
			this.Position = 0;
		}
		/// <summary>
		/// Returns the next run as an inclusive range and moves Position past it; it returns false
		/// once Position reaches End. Example: classes A, sgo, A, B with End 4 give [0,2], then
		/// [3,3].
		/// </summary>
		public bool NextRun(ref NRangeI range)
		{
			if (this.Position >= this.End)
			{
				return false;
			}
			CharClass[] classes = this.Classes;
			CharClass runClass = classes[this.Position];
			int i;
			for (i = this.Position + 1; i < this.End; i++)
			{
				CharClass current = classes[i];
				if (current != CharClass.sgo && current != CharClass.tgo && current != CharClass.ugo && current != runClass)
				{
					range.Begin = this.Position;
					range.End = i - 1;
					this.Position = i;
					return true;
				}
			}
			range.Begin = this.Position;
			range.End = i - 1;
			this.Position = i;
			return true;
		}
	}
	/// <summary>
	/// Glyph buffer that stamps each appended glyph with the parity of the current pass.
	/// </summary>
	internal class PassGlyphBuffer : GlyphBuffer2
	{
		private int pass;
		public PassGlyphBuffer(int capacity): base(capacity)
		{
		}
		internal void AdvancePass()
		{
			this.pass++;
		}
		internal void AppendGlyph(char character, int cluster, uint flags)
		{
			this.Chars[this.Filled] = character;
			this.Clusters[this.Filled] = cluster;
			// The flag word is the caller's flags, the low bit of pass, and the bit of value 2;
			// for example, flags 0 on pass 3 give 3.
			this.Flags[this.Filled] = (flags | (uint)this.pass & 1u | 2u);
			this.Filled++;
		}
	}
	internal class ArabicShaper : MaskedShaperBase
	{
		public ArabicShaper()
		{
			this.Features = ToggleKind.Value1;
		}
		/// <summary>
		/// Finds the first and last characters whose table entry is not Value4, since Value4
		/// characters are skipped in the walk. When a character can join backward and its
		/// predecessor joins forward, the predecessor's feature bits shift by 2; a character
		/// joining both ways shifts its own by 1. Value5 characters get flags 0, and the rest get a
		/// fixed starting mask before shifting.
		/// </summary>
		internal override void AppendChars(NGlyphRun run, CharClass charClass, char[] chars, int first, int last)
		{
			base.AppendChars(run, charClass, chars, first, last);
			int count = last - first + 1;
			if (count == 0)
			{
				return;
			}
			ShiftFlags[] table = ShapeFormTable.Instance.Table;
			ShiftFlags firstShift = ShiftFlags.Value5;
			for (int i = 0; i < count; i++)
			{
				firstShift = table[(int)chars[first + i]];
				if (firstShift != ShiftFlags.Value4)
				{
					break;
				}
			}
			ShiftFlags lastShift = ShiftFlags.Value5;
			for (int i = count - 1; i >= 0; i--)
			{
				lastShift = table[(int)chars[first + i]];
				if (lastShift != ShiftFlags.Value4)
				{
					break;
				}
			}
			bool previousJoinsNext = false;
			bool canJoin = firstShift == ShiftFlags.Value2;
			int previous = -1;
			for (int j = first; j <= last; j++)
			{
				ShiftFlags shift = table[(int)chars[j]];
				if (shift == ShiftFlags.Value5)
				{
					run.Flags[j] = 0u;
				}
				else
				{
					run.Flags[j] = 2415788032u;
				}
				if (shift != ShiftFlags.Value4)
				{
					bool joinsNext = (shift & ShiftFlags.Value9) != 0;
					bool joinsPrevious = (shift & ShiftFlags.Value8) != 0;
					if (canJoin && joinsPrevious)
					{
						if (previousJoinsNext)
						{
							ArabicShaper.SetFeatureBit(run, previous, 2);
						}
						if (joinsNext)
						{
							ArabicShaper.SetFeatureBit(run, j, 1);
						}
					}
					previousJoinsNext = joinsNext;
					canJoin = ((shift & ShiftFlags.Value7) != 0);
					previous = j;
				}
			}
			// The last joining character also gets the shift of 2 when the run's last entry is
			// Value3 and the chain is still joinable.
			if (previousJoinsNext && canJoin && lastShift == ShiftFlags.Value3)
			{
				ArabicShaper.SetFeatureBit(run, previous, 2);
			}
		}
		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int first, int last)
		{
		}
		/// <summary>
		/// Moves the top four flag bits right by shift and keeps the low 28 bits, so the set top
		/// bit selects a lower feature bit. Example: only the top bit set, with shift 2, leaves bit
		/// 29 set.
		/// </summary>
		internal static void SetFeatureBit(NGlyphRun run, int index, int shift)
		{
			uint flags = run.Flags[index];
			uint bits = flags & 4026531840u;
			bits >>= shift;
			run.Flags[index] = (flags & 268435455u) | bits;
		}
		/// <summary>
		/// Each tag's value is the flag mask for that feature. DefaultFeatures builds this once per
		/// shaper on first use.
		/// </summary>
		internal override TagTable CreateDefaultFeatures()
		{
			TagEntry[] entries = new TagEntry[]
			{
				new TagEntry(1667460464u, 134217728u),
				new TagEntry(1769172844u, 2147483648u),
				new TagEntry(1718185569u, 1073741824u),
				new TagEntry(1835361385u, 268435456u),
				new TagEntry(1768843636u, 536870912u),
				new TagEntry(1919707495u, 67108864u),
				new TagEntry(1667329140u, 33554432u),
				new TagEntry(1818847073u, 25165824u),
				new TagEntry(1684826471u, 8388608u),
				new TagEntry(1668511592u, 4194304u),
				new TagEntry(1836279156u, 2097152u)
			};
			return new TagTable(true, entries);
		}
		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] entries = new TagEntry[]
			{
				new TagEntry(1668641395u, 1048576u),
				new TagEntry(1801810542u, 524288u),
				new TagEntry(1835102827u, 262144u),
				new TagEntry(1835756907u, 131072u)
			};
			return new TagTable(true, entries);
		}
	}
	/// <summary>
	/// Maps characters from FirstChar to LastChar to packed category words through a table indexed
	/// by offset from FirstChar. ZWJ and ZWNJ get fixed small codes, and anything outside the range
	/// gets 0.
	/// </summary>
	internal class KhmerCategories
	{
		internal static char FirstChar = 'ក';
		internal static char LastChar = '\u17df';
		internal static char ZwnjChar = '\u200c';
		internal static char ZwjChar = '\u200d';
		internal static char DottedCircle = '◌';
		internal static char RoChar = 'រ';
		internal static char AaChar = 'ា';
		internal static char NikahitChar = 'ំ';
		internal static char EVowelChar = 'េ';
		internal static char CoengChar = '្';
		internal static uint ClassNone = 0u;
		internal static uint ClassCons = 67239945u;
		internal static uint ClassVowel = 67174410u;
		internal static uint ClassIndependent = 16777217u;
		internal static uint ClassZwnj = 16777218u;
		internal static uint ClassCoeng = 16777219u;
		internal static uint ClassSub = 67239942u;
		internal static uint ClassPreBase = 335544325u;
		internal static uint ClassAbove = 67633160u;
		internal static uint ClassBelow = 67371016u;
		internal static uint ClassPostBase = 604110856u;
		internal static uint ClassPreVowel = 67174408u;
		internal static uint ClassSplit = 201326599u;
		/// <summary>
		/// These two sets combine a base class with one extra bit.
		/// </summary>
		internal static uint ClassPreBaseSet = KhmerCategories.ClassPostBase | 33554432u;
		internal static uint ClassPostSet = KhmerCategories.ClassPreVowel | 33554432u;
		private static uint[] CategoryTable = new uint[]
		{
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassZwnj,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassCoeng,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassIndependent,
			KhmerCategories.ClassPreVowel,
			KhmerCategories.ClassPreVowel,
			KhmerCategories.ClassPreVowel,
			KhmerCategories.ClassPostBase,
			KhmerCategories.ClassPostBase,
			KhmerCategories.ClassPostBase,
			KhmerCategories.ClassPostBase,
			KhmerCategories.ClassBelow,
			KhmerCategories.ClassBelow,
			KhmerCategories.ClassBelow,
			KhmerCategories.ClassPreBaseSet,
			KhmerCategories.ClassPostSet,
			KhmerCategories.ClassPostSet,
			KhmerCategories.ClassAbove,
			KhmerCategories.ClassAbove,
			KhmerCategories.ClassAbove,
			KhmerCategories.ClassPostSet,
			KhmerCategories.ClassPostSet,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassVowel,
			KhmerCategories.ClassVowel,
			KhmerCategories.ClassPreBase,
			KhmerCategories.ClassPreBase,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassSub,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassSplit,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassCons,
			KhmerCategories.ClassNone,
			KhmerCategories.ClassNone
		};
		internal static uint GetCategory(char c)
		{
			if (c == KhmerCategories.ZwjChar)
			{
				return 11u;
			}
			if (c == KhmerCategories.ZwnjChar)
			{
				return 4u;
			}
			if (c < KhmerCategories.FirstChar || c > KhmerCategories.LastChar)
			{
				return 0u;
			}
			return KhmerCategories.CategoryTable[(int)(c - KhmerCategories.FirstChar)];
		}
	}
	/// <summary>
	/// Fixed-capacity buffer of characters, clusters and flags that subclasses fill and AppendTo
	/// copies into a run.
	/// </summary>
	internal abstract class GlyphBuffer2
	{
		protected int Filled;
		internal char[] Chars;
		internal int[] Clusters;
		internal uint[] Flags;
		internal GlyphBuffer2(int capacity)
		{
			this.Chars = new char[capacity];
			this.Clusters = new int[capacity];
			this.Flags = new uint[capacity];
			this.Filled = 0;
		}
		public int Count
		{
			get
			{
				return this.Filled;
			}
		}
		/// <summary>
		/// Appends the filled entries to the run after growing it if needed. It offsets each
		/// cluster by clusterOffset and stores the script as each entry's char class.
		/// </summary>
		internal void AppendTo(NGlyphRun run, int clusterOffset, ScriptCode script)
		{
			int count = this.Filled;
			int required = run.GlyphCount + count;
			if (run.Capacity < required)
			{
				run.Grow(required);
			}
			for (int i = 0; i < count; i++)
			{
				int cluster = this.Clusters[i] + clusterOffset;
				char character = this.Chars[i];
				run.Characters[run.GlyphCount] = character;
				run.CharIndices[run.GlyphCount] = cluster;
				run.CharClasses[run.GlyphCount] = (CharClass)script;
				run.Flags[run.GlyphCount] = this.Flags[i];
				run.GlyphCount++;
			}
		}
	}
	/// <summary>
	/// Base shaper with lazily built default and alternate feature tables, static drivers for
	/// substitution and positioning, and hooks for subclasses.
	/// </summary>
	internal abstract class FeatureShaper
	{
		private TagTable defaultFeatures;
		private TagTable alternateFeatures;
		internal ToggleKind Features;
		internal TagTable DefaultFeatures
		{
			get
			{
				if (this.defaultFeatures == null)
				{
					this.defaultFeatures = this.CreateDefaultFeatures();
				}
				return this.defaultFeatures;
			}
		}
		internal TagTable AlternateFeatures
		{
			get
			{
				if (this.alternateFeatures == null)
				{
					this.alternateFeatures = this.CreateAlternateFeatures();
				}
				return this.alternateFeatures;
			}
		}
		public FeatureShaper()
		{
			this.Features = ToggleKind.Value0;
		}
		/// <summary>
		/// Applies the run's own glyph substitution first, then runs the font's substitution
		/// lookups when there are any. The lock on the font guards the lookup builder, which holds
		/// the current script. Returns how many glyphs the lookups added; that count also extends
		/// last for OnAfterShape.
		/// </summary>
		internal static int ApplySubstitution(NGlyphRun run, int first, int last, ScaledFont scaledFont, CharClass charClass, FeatureShaper shaper)
		{
			int added = 0;
			run.ApplyGlyphSubstitution(first, last);
			LookupBuilder2 substitutions = scaledFont.font.sbj;
			if (substitutions == null)
			{
				return added;
			}
			NOTFont otFont = scaledFont.font;
			lock (otFont)
			{
				TagTable features = shaper.DefaultFeatures;
				// Script selection is skipped when the builder already holds this script.
				if ((int)substitutions.CurrentScript != (int)charClass)
				{
					substitutions.SelectScript((ScriptCode)charClass, features);
				}
				shaper.OnBeforeShape(scaledFont, (ScriptCode)charClass, run, first, last);
				added = substitutions.ApplyLookups(shaper, true, run, first, last, features);
				last += added;
				shaper.OnAfterShape(scaledFont, (ScriptCode)charClass, run, first, last);
			}
			return added;
		}
		/// <summary>
		/// Runs positioning lookups with the alternate features. The run's own kerning is applied
		/// only when the font has no positioning lookups or they lack the feature 1801810542u, so
		/// kerning is not applied twice.
		/// </summary>
		internal static void ApplyPositioning(NGlyphRun run, int first, int last, ScaledFont scaledFont, CharClass charClass, FeatureShaper shaper)
		{
			TagTable features = shaper.AlternateFeatures;
			LookupBuilder positioning = scaledFont.font.rbj;
			bool applyKerning = true;
			if (positioning != null)
			{
				NOTFont otFont = scaledFont.font;
				lock (otFont)
				{
					if ((int)positioning.CurrentScript != (int)charClass)
					{
						positioning.SelectScript((ScriptCode)charClass, features);
					}
					positioning.ApplyLookups(shaper, true, run, first, last, features);
					if (positioning.HasFeature(1801810542u))
					{
						applyKerning = false;
					}
				}
			}
			if (applyKerning)
			{
				run.ApplyKerning(first, last);
			}
		}
		/// <summary>
		/// Copies chars first..last onto the end of the run, growing it when needed, and records
		/// each char's source index and class. Subclasses call this before their own marking.
		/// </summary>
		internal virtual void AppendChars(NGlyphRun run, CharClass charClass, char[] chars, int first, int last)
		{
			int count = last - first + 1;
			int required = run.GlyphCount + count;
			if (run.Capacity < required)
			{
				run.Grow(required);
			}
			char[] characters = run.Characters;
			int[] charIndices = run.CharIndices;
			CharClass[] charClasses = run.CharClasses;
			int i = run.GlyphCount;
			NArrayHelpers<char>.Copy(chars, first, characters, i, count);
			int index = first;
			while (index <= last)
			{
				charIndices[i] = index;
				charClasses[i] = charClass;
				index++;
				i++;
			}
			run.GlyphCount = i;
		}
		internal virtual void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int first, int last)
		{
		}
		internal virtual void OnAfterShape(ScaledFont font, ScriptCode script, NGlyphRun run, int first, int last)
		{
		}
		/// <summary>
		/// Fallback positioning feature table for shapers that do not override it.
		/// </summary>
		internal virtual TagTable CreateAlternateFeatures()
		{
			TagEntry[] entries = new TagEntry[]
			{
				new TagEntry(1801810542u, 268435456u),
				new TagEntry(1885432948u, 134217728u),
				new TagEntry(1835102827u, 67108864u),
				new TagEntry(1835756907u, 33554432u)
			};
			return new TagTable(true, entries);
		}
		/// <summary>
		/// Fallback substitution feature table for shapers that do not override it.
		/// </summary>
		internal virtual TagTable CreateDefaultFeatures()
		{
			TagEntry[] entries = new TagEntry[]
			{
				new TagEntry(1667460464u, 2147483648u),
				new TagEntry(1818847073u, 1073741824u),
				new TagEntry(1668049255u, 536870912u),
				new TagEntry(1819239276u, 16777216u)
			};
			return new TagTable(true, entries);
		}
	}
}

/*
 * Holds one shaped text run as parallel per-glyph arrays that share one index, each tied to a
 * single-bit OptionFlags value so that GetArray and CreateArray let generic loops grow, slice,
 * reverse, copy or clear all of them together. LayoutText fills the run: it classifies characters,
 * splits them into class runs, lets a per-class shaper append glyphs, maps characters to glyph
 * indices with optional fallback fonts, then applies substitution, positioning, optional bidi
 * resolution and position adjustment. The measuring, hit testing, caret and line-break methods
 * read Positions, Ends, advances and cluster flags, turning character offsets into glyph ranges
 * through ToVisualIndex, ToLogicalIndex and GetVisualRange. Instances are rented from a
 * PerThreadPool and handed back by Reset, which clears them and pushes them onto the pool's free
 * list.
 */
using System;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;

namespace Nevron.Nov.TrueType
{
	/// <summary>
	/// GlyphCount is the number of live entries in every array and Capacity the allocated length;
	/// entries at or beyond GlyphCount carry no meaning, and any method taking glyph offsets
	/// expects them inside 0..GlyphCount-1.
	/// </summary>
	public class NGlyphRun
	{
		#region Internal Constructors

		/// <summary>
		/// Starts with room for 100 glyphs and allocates every per-glyph array except BidiLevels,
		/// BreakKinds and Decorations, which stay null until needed; IsRtlAt, ReorderRange and
		/// ApplyDecorations test those for null before use.
		/// </summary>
		internal NGlyphRun(PerThreadPool owner)
		{
			Owner = owner;

			int capacity = 100;

			Capacity = capacity;
			CharIndices = new int[capacity];
			CharClasses = new CharClass[capacity];
			Glyphs = new GlyphInfo[capacity];
			IsDeleted = new bool[capacity];
			Displacements = new int[capacity];
			IsClusterStart = new bool[capacity];
			Flags = new uint[capacity];
			Characters = new char[capacity];
			PreOffsets = new double[capacity];
			YOffsets = new double[capacity];
			PostOffsets = new double[capacity];
			ExtraOffsets = new double[capacity];
			Positions = new double[capacity];
			YPositions = new double[capacity];
			Ends = new double[capacity];
			YEnds = new double[capacity];
			VariantIndices = new byte[capacity];
		}

		#endregion

		#region Static Constructor

		static NGlyphRun()
		{
			// Window width used by FindNearbyIndex around its binary-search hit and by
			// ComputePositions when it scans the last glyphs for the rightmost edge.
			s_SearchRadius = 6;

			int shaperCount = 97;
			// Indexed by (int)CharClass; LayoutText picks the shaper for a run from the class of
			// its first character.
			s_Shapers = new FeatureShaper[shaperCount];

			OpaqueBlackStylizer defaultShaper = new OpaqueBlackStylizer();
			IndicShaper indicShaper = new IndicShaper();

			// Every slot gets the shared default first, so a lookup for any class in the table
			// finds a shaper; the assignments below then override selected slots.
			for (int i = 0; i < shaperCount; i++)
			{
				s_Shapers[i] = defaultShaper;
			}

			// The same IndicShaper instance serves all these class slots and every run that uses
			// them.
			s_Shapers[7] = indicShaper;
			s_Shapers[20] = indicShaper;
			s_Shapers[28] = indicShaper;
			s_Shapers[42] = indicShaper;
			s_Shapers[54] = indicShaper;
			s_Shapers[62] = indicShaper;
			s_Shapers[29] = indicShaper;
			s_Shapers[81] = indicShaper;
			s_Shapers[83] = indicShaper;
			s_Shapers[74] = indicShaper;

			s_Shapers[0] = new ArabicShaper();
			s_Shapers[30] = new HangulShaper();
			s_Shapers[31] = new SimpleScriptShaper();
			s_Shapers[88] = new SyllableShaper();
			s_Shapers[41] = new ClusterShaper();

			// maps the Windows-1252 quotation characters from the C1 control range to their Unicode forms
			s_CharReplacements = new NMap<char, char>();
			s_CharReplacements.Add('\u0084', '\u201E');
			s_CharReplacements.Add('\u008B', '\u2039');
			s_CharReplacements.Add('\u0091', '\u2018');
			s_CharReplacements.Add('\u0092', '\u2019');
			s_CharReplacements.Add('\u0093', '\u201C');
			s_CharReplacements.Add('\u0094', '\u201D');
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Concatenates the first GlyphCount entries of Characters, so the string follows glyph
		/// order and any characters the shapers put into Characters, not the caller's source text.
		/// </summary>
		internal string Text
		{
			get
			{
				int count = GlyphCount;

				string txt = string.Empty;

				for (int i = 0; i < count; i++)
				{
					txt += Characters[i].ToString();
				}

				return txt;
			}
		}

		/// <summary>
		/// Sums advances only for glyphs that are neither deleted nor displaced onto a base glyph,
		/// then applies PixelScale; for advances 10, 6 (displaced) and 12 with PixelScale 0.5 the
		/// width is (10 + 12) * 0.5 = 11.
		/// </summary>
		internal double UnscaledWidth
		{
			get
			{
				int count = GlyphCount;

				bool[] isDeleted = IsDeleted;
				int[] displacements = Displacements;
				GlyphInfo[] glyphs = Glyphs;

				double width = 0d;

				for (int i = 0; i < count; i++)
				{
					if (!isDeleted[i] && displacements[i] == 0)
					{
						width += glyphs[i].Advance;
					}
				}

				return width * Layout.PixelScale;
			}
		}

		/// <summary>
		/// Converts the unscaled width to device units with the font's dpiRatio.
		/// </summary>
		internal double ScaledWidth
		{
			get
			{
				return UnscaledWidth * Layout.Font.dpiRatio;
			}
		}

		/// <summary>
		/// Uses the ink-based GetRange over the whole run, so the result can differ from the summed
		/// advances when the edge glyphs overhang or have side bearings.
		/// </summary>
		internal double LayoutWidth
		{
			get
			{
				if (GlyphCount == 0)
				{
					return 0d;
				}

				NRange range = GetRange(0, GlyphCount - 1);
				return range.End - range.Begin;
			}
		}

		#endregion

		#region Internal Methods

		#region Bidi

		/// <summary>
		/// Odd bidi levels are right-to-left; a run with no resolved levels counts as left-to-right
		/// everywhere.
		/// </summary>
		internal bool IsRtlAt(int glyphIndex)
		{
			if (BidiLevels == null)
			{
				return false;
			}

			return BidiLevels[glyphIndex] % 2 != 0;
		}

		/// <summary>
		/// Copies the glyphs covering the character range into a pooled sub run, reorders them
		/// visually and re-runs position adjustment, because reversing the arrays leaves the copied
		/// positions in the old order.
		/// </summary>
		internal NGlyphRun ExtractReordered(int charStart, int charEnd)
		{
			NGlyphRun extracted = GetSubRun(charStart, charEnd);

			extracted.ReverseAll();

			PositionAdjuster.Apply(Layout.GetGlyphMapping(false), extracted);

			return extracted;
		}

		/// <summary>
		/// Reorders the whole run; this does nothing while BidiLevels is null.
		/// </summary>
		internal void ReverseAll()
		{
			ReorderRange(0, GlyphCount - 1);
		}

		/// <summary>
		/// Performs visual reordering in two stages: trailing whitespace and separators are set
		/// back to DefaultLevel, then, from the highest level down to the lowest odd level, every
		/// maximal stretch at or above that level is reversed in all field arrays.
		/// </summary>
		internal void ReorderRange(int startOffset, int endOffset)
		{
			if (BidiLevels == null)
			{
				return;
			}

			int resetStart = startOffset;

			// Works on a local copy indexed relative to startOffset, so the level resets below
			// never overwrite the resolved BidiLevels.
			short[] levels = new short[endOffset - startOffset + 1];

			for (int i = 0; i < levels.Length; i++)
			{
				levels[i] = BidiLevels[i + startOffset];
			}

			// resetStart marks where the current stretch of whitespace or boundary neutrals began;
			// for kinds [letter, space, space, segment separator] at 0..3 it is 1 when the
			// separator is seen, so levels 1..3 are reset and resetStart then moves to 4.
			for (int i = startOffset; i <= endOffset; i++)
			{
				BreakKind kind = BreakKinds[i];

				if (kind == BreakKind.SegmentSeparator || kind == BreakKind.ParagraphSeparator)
				{
					for (int j = resetStart; j <= i; j++)
					{
						levels[j - startOffset] = DefaultLevel;
					}
				}

				if (kind != BreakKind.WhiteSpace && kind != BreakKind.BoundaryNeutral)
				{
					resetStart = i + 1;
				}
			}

			// Whitespace at the very end of the range is also reset, just as before a separator.
			for (int i = resetStart; i <= endOffset; i++)
			{
				levels[i - startOffset] = DefaultLevel;
			}

			int maxLevel = 0;
			// If no odd level occurs, minOddLevel stays 63 and, with all levels below that, the
			// reversal loop below never runs.
			int minOddLevel = 63;

			for (int i = startOffset; i <= endOffset; i++)
			{
				int level = levels[i - startOffset];

				if (level > maxLevel)
				{
					maxLevel = level;
				}

				if ((level & 1) == 1 && level < minOddLevel)
				{
					minOddLevel = level;
				}
			}

			// Once any reversal will happen the run is flagged, so ToVisualIndex and
			// ToLogicalIndex switch to linear search and GetVisualRange returns the whole run.
			if (maxLevel >= minOddLevel)
			{
				IsSingleRun = true;
			}

			// For levels [0,1,1,2,2,0] the pass at level 2 reverses glyphs 3..4 and the pass at
			// level 1 reverses 1..4, giving the nested order.
			for (int level = maxLevel; level >= minOddLevel; level--)
			{
				for (int j = startOffset; j <= endOffset; j++)
				{
					int current = levels[j - startOffset];

					if (current >= level)
					{
						int runBegin = j;
						int runEnd = j + 1;

						// Extends runEnd to one past the last position whose level is still at or
						// above the current level.
						for (; runEnd <= endOffset && levels[runEnd - startOffset] >= level; runEnd++)
						{ }

						if (runBegin < runEnd - 1)
						{
							ReverseFields(runBegin, runEnd - 1);
						}

						// Jumping to runEnd also skips runEnd itself after the loop increment,
						// which is harmless because that position's level is below the current
						// level.
						j = runEnd;
					}
				}
			}
		}

		/// <summary>
		/// Copies per-character levels and break kinds onto glyphs through CharIndices plus
		/// charOffset; the caller's arrays must cover every index reached that way.
		/// </summary>
		internal void ApplyShapedRun(int charOffset, short[] levels, BreakKind[] breakKinds)
		{
			int count = GlyphCount;

			if (BidiLevels == null)
			{
				// These arrays are created with GlyphCount entries, not Capacity, on the first
				// call.
				BidiLevels = new short[GlyphCount];
				BreakKinds = new BreakKind[GlyphCount];
			}

			short[] existingLevels = BidiLevels;
			BreakKind[] existingKinds = BreakKinds;
			int[] indices = CharIndices;

			for (int i = 0; i < count; i++)
			{
				int characterIndex = indices[i] + charOffset;

				existingLevels[i] = levels[characterIndex];
				existingKinds[i] = breakKinds[characterIndex];
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Rebuilds the run from scratch: GlyphCount goes back to 0 and the shapers refill the
		/// arrays, so the counts read after the shaping loop are those the shapers produced.
		/// </summary>
		internal void LayoutText(char[] text, ScaledFontMetrics metrics, ViewKind viewKind, bool useFallbackFonts, bool resolveBidi)
		{
			Layout = metrics;
			GlyphCount = 0;

			int length = text.Length;
			TextLength = length;

			// Empty text leaves an empty run that still has Layout set, so measuring calls can
			// read the metrics.
			if (length == 0)
			{
				return;
			}

			ScaledFont scaledFont = metrics.Font;
			NOTFont font = scaledFont.font;

			RunSplitter splitter;
			NRangeI range = default(NRangeI);

			CharClass[] classMap = ShapingData.Instance.Values;
			CharClass[] classes;

			// Texts shorter than 256 characters reuse the pool's Buckets scratch array instead of
			// allocating, so Buckets must hold at least 255 entries and the classes are only valid
			// during this call.
			if (length < 256)
			{
				classes = Owner.Buckets;
			}
			else
			{
				classes = new CharClass[length];
			}

			// Grow doubles the requested size, so 150 characters with Capacity 100 give Capacity
			// 300.
			if (Capacity < length)
			{
				Grow(length);
			}

			for (int i = 0; i < length; i++)
			{
				// The class table is indexed directly by the UTF-16 code unit.
				classes[i] = classMap[(int)text[i]];
			}

			// leading neutral characters take the class of the first strong character
			for (int i = 0; i < length; i++)
			{
				CharClass charClass = classes[i];

				if (charClass != CharClass.Common && charClass != CharClass.Inherited && charClass != CharClass.Unknown)
				{
					for (int j = i; j >= 0; j--)
					{
						classes[j] = charClass;
					}
					break;
				}
			}

			// The splitter is a value-type cursor; setting Classes, Position and End starts it at
			// the first class run of the text.
			splitter.Classes = classes;
			splitter.Position = 0;
			splitter.End = length;

			while (splitter.NextRun(ref range))
			{
				CharClass runClass = classes[range.Begin];
				FeatureShaper shaper = s_Shapers[(int)runClass];

				shaper.AppendChars(this, runClass, text, range.Begin, range.End);

				// Only Arabic and Hebrew runs set HasNewLine, and bidi resolution at the end of
				// this method runs only when it is set.
				if (runClass == CharClass.Arabic || runClass == CharClass.Hebrew)
				{
					HasNewLine = true;
				}
			}

			int glyphCount = GlyphCount;
			ushort[] glyphIndices = new ushort[glyphCount];

			NRangeI glyphRange;
			glyphRange.Begin = 0;
			glyphRange.End = glyphCount - 1;

			// Maps each character in Characters[0..glyphCount-1] to a glyph index of the main font
			// in one call.
			font.CharMap.MapChars(Characters, glyphIndices, glyphRange, 0);

			bool hasMissingGlyphs = scaledFont.LoadGlyphs(glyphIndices, Glyphs, glyphCount);

			// Both operands are plain bools, so the non-short-circuit & gives the same result as
			// &&.
			if (useFallbackFonts & hasMissingGlyphs)
			{
				UsesFallbackFont = true;

				ScaledFont currentScaledFont = Layout.Font;
				NOTFont currentFont = currentScaledFont.font;
				NOTFontService fontService = font.FontService;
				char[] characters = Characters;

				// currentScaledFont carries over between missing glyphs, so each missing character
				// first tries the font that supplied the previous one before searching again.
				for (int i = 0; i < glyphCount; i++)
				{
					ushort glyphIndex = glyphIndices[i];

					if (glyphIndex != 0)
					{
						continue;
					}

					char character = characters[i];
					glyphIndex = currentFont.GetGlyphIndex(character);

					if (glyphIndex == 0)
					{
						// These joiners keep glyph index 0 and are drawn with the main font.
						if (character == '\u200C' || character == '\u200D')
						{
							// zero width (non) joiners are rendered with the main font
							currentScaledFont = Layout.Font;
							currentFont = currentScaledFont.font;
						}
						else
						{
							char replacement;

							// Replacements are only tried for non-symbol fonts; a replacement
							// glyph found this way is loaded from currentFont.
							if (!Layout.Font.font.IsSymbolFont && s_CharReplacements.TryGet(character, out replacement))
							{
								glyphIndex = currentFont.GetGlyphIndex(replacement);
							}

							if (glyphIndex == 0)
							{
								// The fallback search is keyed on the main font and the original
								// character; the fallback size is scaled by GetSizeRatio and uses
								// the same dpiY and rasterization mode.
								NOTFont fallbackFont = fontService.FindFallbackFont(font, character);

								if (fallbackFont != null)
								{
									NOTFontDescriptor descriptor = fallbackFont.Info.Descriptor;
									double sizeRatio = font.GetSizeRatio(fallbackFont);

									FontKey key = new FontKey(descriptor.m_FamilyName, metrics.Font.fontSize * sizeRatio, scaledFont.dpiY, descriptor.m_FontVariant, metrics.Font.RasterizationMode);

									currentScaledFont = fontService.GetMetrics(key).Font;
									currentFont = currentScaledFont.font;
									glyphIndex = currentFont.GetGlyphIndex(character);
								}
							}
						}
					}

					// Takes the glyph from the font's cache and loads it only on a miss; if no
					// font had the character, glyph 0 of the last font tried is used.
					GlyphInfo glyph = currentScaledFont.glyphCache[(int)glyphIndex];

					if (glyph == null)
					{
						glyph = currentScaledFont.GetGlyph(glyphIndex);
					}

					Glyphs[i] = glyph;
				}
			}

			if ((viewKind & ViewKind.Value3) != 0)
			{
				// Reset restarts the splitter over the same class array for a second pass.
				splitter.Reset();

				bool[] clusterStarts = IsClusterStart;

				// For right-to-left runs marks are resolved per text position and then copied onto
				// glyphs through CharIndices; left-to-right runs write cluster starts directly
				// into IsClusterStart.
				if (IsRightToLeft)
				{
					bool[] marks = new bool[glyphCount];
					int[] charIndices = CharIndices;

					while (splitter.NextRun(ref range))
					{
						CharClass runClass = classes[range.Begin];
						// The CharClass value is reinterpreted as a ScriptCode; a class with no
						// cluster set falls back to default mark resolution.
						ClusterSet clusterSet = ClusterSet.FromScript((ScriptCode)runClass);

						if (clusterSet == null)
						{
							MarkResolver.ResolveDefault(range.Begin, range.End, text, marks);
						}
						else
						{
							MarkResolver.Resolve(clusterSet, range.Begin, range.End, text, marks);
						}

						for (int i = range.Begin; i <= range.End; i++)
						{
							clusterStarts[i] = marks[charIndices[i]];
						}
					}
				}
				else
				{
					while (splitter.NextRun(ref range))
					{
						MarkResolver.ResolveDefault(range.Begin, range.End, text, clusterStarts);
					}
				}
			}

			GlyphRangeCursor cursor;
			cursor.Position = 0;
			cursor.Run = this;

			// Each range from the cursor shares one class and one font; ApplySubstitution returns
			// how much the glyph count changed, positioning then uses the adjusted end, and the
			// cursor moves by the same delta so it stays aligned with the edited arrays.
			while (cursor.TryGetNextRange(ref range))
			{
				CharClass runClass = CharClasses[range.Begin];
				ScaledFont runFont = Glyphs[range.Begin].Font;
				FeatureShaper shaper = s_Shapers[(int)runClass];

				int delta = FeatureShaper.ApplySubstitution(this, range.Begin, range.End, runFont, runClass, shaper);
				FeatureShaper.ApplyPositioning(this, range.Begin, range.End + delta, runFont, runClass, shaper);

				// ApplyDecorations consumes and clears Decorations after every range, so anchor
				// state never carries from one range into the next.
				ApplyDecorations(shaper.Features == ToggleKind.Value1);

				cursor.Position += delta;
			}

			if (HasNewLine & resolveBidi)
			{
				// The resolver allocates BidiLevels and BreakKinds and returns the paragraph's
				// default level.
				DefaultLevel = BidiResolver.Resolve(Characters, GlyphCount, -1, out BidiLevels, out BreakKinds);
			}

			if ((viewKind & ViewKind.Value7) != 0)
			{
				// Value2 chooses the glyph mapping passed to the adjuster.
				AlignKind alignKind = Layout.GetGlyphMapping((viewKind & ViewKind.Value2) != 0);
				PositionAdjuster.Apply(alignKind, this);
			}
		}

		/// <summary>
		/// Runs only the final position-adjustment step of LayoutText on a run that is already laid
		/// out.
		/// </summary>
		internal void ApplyOutlines(ViewKind viewKind)
		{
			AlignKind alignKind = Layout.GetGlyphMapping((viewKind & ViewKind.Value2) != 0);
			PositionAdjuster.Apply(alignKind, this);
		}

		#endregion

		#region Measuring & Hit Testing

		internal NRange GetScaledExtent(int fromOffset, int toOffset)
		{
			NRange range = GetExtent(fromOffset, toOffset);

			range.Begin *= Layout.Font.dpiRatio;
			range.End *= Layout.Font.dpiRatio;

			return range;
		}

		/// <summary>
		/// begin is the pen position plus pre offset of fromOffset; end is the furthest right edge
		/// seen while scanning back from toOffset until the first visible glyph whose Kind is not
		/// 3, so trailing Kind 3 glyphs can extend it.
		/// </summary>
		internal NRange GetExtent(int fromOffset, int toOffset)
		{
			NRange range;

			if (GlyphCount == 0)
			{
				range.Begin = 0d;
				range.End = 0d;
				return range;
			}

			double[] positions = Positions;
			double[] preOffsets = PreOffsets;
			double[] postOffsets = PostOffsets;
			bool[] isDeleted = IsDeleted;
			GlyphInfo[] glyphs = Glyphs;

			double begin = positions[fromOffset] + preOffsets[fromOffset];
			double end = begin;

			double scale = Layout.PixelScale;

			// With a Kind 3 glyph at 20 with advance 0 before which a glyph sits at 10 with scaled
			// advance 8, end becomes max(20, 18) = 20 and the scan stops at the second glyph.
			for (int i = toOffset; i >= 0; i--)
			{
				GlyphInfo glyph = glyphs[i];

				if (!isDeleted[i])
				{
					end = NMath.Max(end, positions[i] + preOffsets[i] + postOffsets[i] + glyph.Advance * scale);
					if (glyph.Kind != 3)
					{
						break;
					}
				}
			}

			range.Begin = begin;
			range.End = end;

			return range;
		}

		/// <summary>
		/// Returns the vertical extent as NRange(ascent, descent), starting from the font's
		/// baseline offset and negative cap height and widening for every visible glyph that has
		/// bounds.
		/// </summary>
		internal NRange GetBoundsExtent(int fromOffset, int toOffset)
		{
			double ascent = Layout.BaselineOffset;
			double descent = -Layout.CapHeight;

			double baseline = NMath.Round(Layout.BaselineOffset);

			if (GlyphCount > 0)
			{
				double[] postOffsets = PostOffsets;
				bool[] isDeleted = IsDeleted;
				GlyphInfo[] glyphs = Glyphs;
				byte[] variants = VariantIndices;

				for (int i = fromOffset; i <= toOffset; i++)
				{
					GlyphInfo glyph = glyphs[i];

					if (!isDeleted[i] && glyph.HasBounds)
					{
						byte variant = variants[i];
						// Bitmaps are cached per variant index and created on first use, so
						// measuring can allocate.
						GlyphBitmap bitmap = glyph.Bitmaps[(int)variant];

						if (bitmap == null)
						{
							bitmap = glyph.CreateBitmap(variant);
						}

						// Tops are measured from the rounded baseline plus each glyph's own
						// vertical offset.
						double glyphTop = YOffsets[i] + baseline - glyph.Top * Layout.PixelScale;
						double glyphBottom = glyphTop - bitmap.Height * Layout.PixelScale;

						ascent = NMath.Max(ascent, glyphTop);
						descent = NMath.Min(descent, glyphBottom);
					}
				}
			}

			return new NRange(ascent, descent);
		}

		internal NRange GetScaledRange(int fromOffset, int toOffset)
		{
			NRange range = GetRange(fromOffset, toOffset);

			range.Begin *= Layout.Font.dpiRatio;
			range.End *= Layout.Font.dpiRatio;

			return range;
		}

		/// <summary>
		/// Computes the horizontal ink range from Ends, looking only near the edges: the minimum
		/// over the first three visible glyphs whose Kind is not 3 (plus Kind 3 glyphs between
		/// them) and the maximum over the last three.
		/// </summary>
		internal NRange GetRange(int fromOffset, int toOffset)
		{
			int counted = 0;
			double min = double.MaxValue;

			bool[] isDeleted = IsDeleted;
			byte[] variants = VariantIndices;
			GlyphInfo[] glyphs = Glyphs;
			double[] ends = Ends;
			double scale = Layout.PixelScale;

			for (int i = fromOffset; i <= toOffset; i++)
			{
				if (!isDeleted[i])
				{
					min = NMath.Min(min, ends[i]);

					if (glyphs[i].Kind != 3)
					{
						counted++;
						if (counted == 3)
						{
							break;
						}
					}
				}
			}

			// The right edge uses the bitmap width for glyphs with bounds and the scaled advance
			// for others; if every glyph is deleted, both ends stay double.MaxValue.
			double max = min;
			counted = 0;

			for (int i = toOffset; i >= fromOffset; i--)
			{
				GlyphInfo glyph = glyphs[i];

				if (!isDeleted[i])
				{
					if (glyph.HasBounds)
					{
						byte variant = variants[i];
						GlyphBitmap bitmap = glyph.Bitmaps[(int)variant];

						if (bitmap == null)
						{
							bitmap = glyph.CreateBitmap(variant);
						}

						max = NMath.Max(max, ends[i] + bitmap.Width);
					}
					else
					{
						max = NMath.Max(max, ends[i] + glyph.Advance * scale);
					}

					if (glyph.Kind != 3)
					{
						counted++;
						if (counted == 3)
						{
							break;
						}
					}
				}
			}

			return new NRange(min, max);
		}

		/// <summary>
		/// Works in unscaled units: the font's cap height and baseline offset are divided by
		/// dpiRatio and rounded outward, then widened by each visible glyph's bitmap.
		/// </summary>
		internal NRange GetVerticalRange(int fromOffset, int toOffset)
		{
			double ratio = Layout.Font.inverseDpiRatio;
			double bottom = Math.Floor(-Layout.CapHeight * ratio);
			double top = Math.Ceiling(Layout.BaselineOffset * ratio);

			bool[] isDeleted = IsDeleted;
			byte[] variants = VariantIndices;
			GlyphInfo[] glyphs = Glyphs;

			if (YEnds == null)
			{
				for (int i = fromOffset; i <= toOffset; i++)
				{
					GlyphInfo glyph = glyphs[i];

					if (!isDeleted[i] && glyph.HasBounds)
					{
						byte variant = variants[i];
						GlyphBitmap bitmap = glyph.Bitmaps[(int)variant];

						if (bitmap == null)
						{
							bitmap = glyph.CreateBitmap(variant);
						}

						bottom = NMath.Min(bottom, glyph.Top - bitmap.Height);
						top = NMath.Max(top, glyph.Top);
					}
				}
			}
			else
			{
				// With per-glyph vertical ends, each glyph's top is lifted by its YEnds value
				// before being compared.
				double[] yEnds = YEnds;

				for (int i = fromOffset; i <= toOffset; i++)
				{
					GlyphInfo glyph = glyphs[i];

					if (!isDeleted[i] && glyph.HasBounds)
					{
						byte variant = variants[i];
						GlyphBitmap bitmap = glyph.Bitmaps[(int)variant];

						if (bitmap == null)
						{
							bitmap = glyph.CreateBitmap(variant);
						}

						double yEnd = yEnds[i];

						bottom = NMath.Min(bottom, yEnd + glyph.Top - bitmap.Height);
						top = NMath.Max(top, yEnd + glyph.Top);
					}
				}
			}

			return new NRange(bottom, top);
		}

		internal NRange2D GetBounds2D(int fromOffset, int toOffset)
		{
			return ScaleRange2D(GetRangeBox(fromOffset, toOffset));
		}

		/// <summary>
		/// Ink box: GetRange for x and GetVerticalRange for y; GetLogicalBox differs only by taking
		/// x from the advance-based GetExtent.
		/// </summary>
		internal NRange2D GetRangeBox(int fromOffset, int toOffset)
		{
			NRange xRange = GetRange(fromOffset, toOffset);
			NRange yRange = GetVerticalRange(fromOffset, toOffset);

			NRange2D range;

			range.XMin = xRange.Begin;
			range.XMax = xRange.End;
			range.YMin = yRange.Begin;
			range.YMax = yRange.End;

			return range;
		}

		internal NRange2D GetLogicalBox(int fromOffset, int toOffset)
		{
			NRange xRange = GetExtent(fromOffset, toOffset);
			NRange yRange = GetVerticalRange(fromOffset, toOffset);

			NRange2D range;

			range.XMin = xRange.Begin;
			range.XMax = xRange.End;
			range.YMin = yRange.Begin;
			range.YMax = yRange.End;

			return range;
		}

		//Gets the character nearest to the given x position
		internal int GetCharIndexAt(NRangeI range, double xDist, out bool prevSegment)
		{
			// The x distance is brought into the run's unscaled units before comparing with
			// Positions.
			xDist *= Layout.Font.inverseDpiRatio;

			int from, to;
			GetVisualRange(range.Begin, range.End, out from, out to);

			int pos = -1;
			double distance = 0d;
			prevSegment = true;

			double scale = Layout.PixelScale;

			// A point at or past the right edge of the last visual glyph skips the search, leaves
			// pos at -1 and returns the last glyph's character with prevSegment false.
			if (Positions[to] + Glyphs[to].Advance * scale > xDist)
			{
				bool[] isDeleted = IsDeleted;
				int[] displacements = Displacements;
				short[] levels = BidiLevels;
				GlyphInfo[] glyphs = Glyphs;
				double[] positions = Positions;

				int i = from;
				double xCharBorder, newDistance, currentDistance;

				for (; i <= to; i++)
				{
					if (!isDeleted[i] && displacements[i] == 0)
					{
						// The leading edge is the left side for left-to-right glyphs and the right
						// side for glyphs at odd levels; the nearest leading edge wins, with ties
						// going to the earlier glyph.
						if (levels != null && levels[i] % 2 == 1)
						{
							xCharBorder = positions[i] + glyphs[i].Advance * scale;
						}
						else
						{
							xCharBorder = positions[i];
						}

						if (pos == -1)
						{
							pos = CharIndices[i];
							distance = xCharBorder;
						}
						else
						{
							newDistance = Math.Abs(xCharBorder - xDist);
							currentDistance = Math.Abs(distance - xDist);

							if (newDistance < currentDistance)
							{
								distance = xCharBorder;
								pos = CharIndices[i];
							}
						}
					}
				}

				//check whether the position is nearer to the far border of the last glyph
				i--;

				// With glyphs at 0, 10 and 20, advances 10 and xDist 26, the nearest leading edge
				// is 20 (distance 6) while the far edge 30 is at distance 4, so prevSegment
				// becomes false.
				if (levels != null && levels[i] % 2 == 1)
				{
					xCharBorder = positions[i];
				}
				else
				{
					xCharBorder = positions[i] + glyphs[i].Advance * scale;
				}

				newDistance = Math.Abs(xCharBorder - xDist);
				currentDistance = Math.Abs(distance - xDist);

				if (newDistance < currentDistance)
				{
					prevSegment = false;
				}
			}

			// pos also stays -1 when every glyph in the range is deleted or displaced.
			if (pos == -1)
			{
				prevSegment = false;
				return CharIndices[to];
			}

			return pos;
		}

		/// <summary>
		/// Only x is scaled by dpiRatio; the y factor of 1 leaves top and height unchanged.
		/// </summary>
		internal NList<NRectangle> GetScaledRectangles(NRangeI offsetRange, double baseLine)
		{
			NList<NRectangle> resultRects = GetRectangles(offsetRange, baseLine);

			double xFactor = Layout.Font.dpiRatio;

			for (int i = 0; i < resultRects.ItemCount; i++)
			{
				NRectangle r = resultRects[i];
				r.Scale(xFactor, 1d);
				resultRects[i] = r;
			}

			return resultRects;
		}

		/// <summary>
		/// Walks the visual glyph range and merges consecutive visible glyphs whose characters lie
		/// in offsetRange into one rectangle; a glyph outside closes it, so bidi text can yield
		/// several rectangles, and an empty run returns null instead of an empty list.
		/// </summary>
		internal NList<NRectangle> GetRectangles(NRangeI offsetRange, double baseLine)
		{
			int count = GlyphCount;

			if (count == 0)
			{
				return null;
			}

			int begin, end;
			GetVisualRange(offsetRange.Begin, offsetRange.End, out begin, out end);

			double x1 = 0d;
			double x2 = 0d;

			NList<NRectangle> rects = new NList<NRectangle>(4);

			bool setX1andX2 = false;

			bool[] isDeleted = IsDeleted;
			int[] displacements = Displacements;
			int[] indices = CharIndices;
			GlyphInfo[] glyphs = Glyphs;
			double[] positions = Positions;

			double scale = Layout.PixelScale;

			for (int i = begin; i <= end; i++)
			{
				if (isDeleted[i] || displacements[i] != 0)
				{
					continue;
				}

				int index = indices[i];

				if (index < offsetRange.Begin || index > offsetRange.End)
				{
					if (setX1andX2)
					{
						setX1andX2 = false;
						// Every rectangle has its top at baseLine plus the baseline offset and a
						// height of baseline offset plus cap height.
						rects.Add(new NRectangle(x1, baseLine + Layout.BaselineOffset, x2 - x1, Layout.BaselineOffset + Layout.CapHeight));
					}
				}
				else if (!setX1andX2)
				{
					x1 = positions[i];
					x2 = positions[i] + glyphs[i].Advance * scale;
					setX1andX2 = true;
				}
				else
				{
					x1 = NMath.Min(positions[i], x1);
					x2 = NMath.Max(positions[i] + glyphs[i].Advance * scale, x2);
				}
			}

			if (setX1andX2)
			{
				rects.Add(new NRectangle(x1, baseLine + Layout.BaselineOffset, x2 - x1, Layout.BaselineOffset + Layout.CapHeight));
			}

			return rects;
		}

		/// <summary>
		/// For the left side the character's first glyph is used, otherwise its last glyph; on
		/// right-to-left glyphs the side is flipped first, and the span's Advance or Offset is
		/// scaled to device units.
		/// </summary>
		internal double GetCaretOffset(int charIndex, bool onLeftSide)
		{
			int index = ToVisualIndex(charIndex);

			if (BidiLevels != null && BidiLevels[index] % 2 == 1)
			{
				onLeftSide = !onLeftSide;
			}

			if (!onLeftSide)
			{
				index = ToLogicalIndex(charIndex);
			}

			LayoutEntry entry = GetSpan(index);

			double offset;

			if (onLeftSide)
			{
				offset = entry.Advance;
			}
			else
			{
				offset = entry.Offset;
			}

			return offset * Layout.Font.dpiRatio;
		}

		/// <summary>
		/// Builds one advance per source character: each visible, undisplaced glyph adds its scaled
		/// advance to the character of its cluster's start glyph, so a cluster's whole width lands
		/// on one character and the others stay 0.
		/// </summary>
		internal double[] GetAdvances()
		{
			int count = GlyphCount;

			double[] advances = new double[TextLength];
			bool[] isDeleted = IsDeleted;
			int[] displacements = Displacements;
			bool[] clusterStarts = IsClusterStart;
			int[] indices = CharIndices;
			GlyphInfo[] glyphs = Glyphs;
			double scale = Layout.PixelScale;

			for (int i = 0; i < count; i++)
			{
				if (!isDeleted[i] && displacements[i] == 0)
				{
					int clusterStart = i;

					// A glyph that is not a cluster start searches backwards for the nearest start
					// glyph.
					if (!clusterStarts[i])
					{
						clusterStart--;

						for (; clusterStart >= 0; clusterStart--)
						{
							if (clusterStarts[clusterStart])
							{
								break;
							}
						}

						//the cluster has no start, so the glyph starts its own cluster
						if (clusterStart < 0)
						{
							clusterStart = i;
						}
					}

					advances[indices[clusterStart]] += glyphs[i].Advance * scale;
				}
			}

			return advances;
		}

		#endregion

		#region Sub Runs

		/// <summary>
		/// Rents a run from Owner, copies the glyph slice covering the character range, and rebases
		/// CharIndices so fromCharOffset becomes 0; returns null for an inverted range or after
		/// logging any exception.
		/// </summary>
		internal NGlyphRun GetSubRun(int fromCharOffset, int toCharOffset)
		{
			try
			{
				if (fromCharOffset > toCharOffset)
				{
					return null;
				}

				NGlyphRun subRun = Owner.RentGlyphRun();

				int begin, end;
				GetVisualRange(fromCharOffset, toCharOffset, out begin, out end);

				subRun.Layout = Layout;
				subRun.TextLength = TextLength;
				subRun.IsRightToLeft = IsRightToLeft;
				subRun.UsesFallbackFont = UsesFallbackFont;
				subRun.HasNewLine = HasNewLine;
				subRun.NeedsShaping = NeedsShaping;
				subRun.HasHiddenGlyphs = HasHiddenGlyphs;
				subRun.IsReusable = IsReusable;
				// IsSingleRun is not copied, so the sub run keeps the pool's reset value of false.
				subRun.DefaultLevel = DefaultLevel;

				int count = end - begin + 1;

				subRun.GlyphCount = count;
				// Capacity equals the slice length, so any later insertion forces Grow.
				subRun.Capacity = count;

				int fields = AllFieldsMask;

				if (count > 0)
				{
					// Visits every single-bit flag from 1 up to LastFieldFlag, twenty in all,
					// matching GetArray's cases; arrays that are null in this run are not copied.
					for (int m = 1; m <= LastFieldFlag; m <<= 1)
					{
						OptionFlags id = (OptionFlags)m;

						if ((fields & (int)id) != 0)
						{
							Array source = GetArray(id);
							if (source != null)
							{
								Array dest = subRun.CreateArray(id, count);
								Array.Copy(source, begin, dest, 0, count);
							}
						}
					}

					subRun.ShiftIndices(-fromCharOffset);
				}

				return subRun;
			}
			catch (Exception e)
			{
				NTrace.WriteException("GetSubGlyphRunFromCharRange failed", e);
				return null;
			}
		}

		/// <summary>
		/// Slices by glyph offsets, not characters: no visual mapping and no index rebasing, and
		/// unlike GetSubRun it copies IsSingleRun but not IsReusable.
		/// </summary>
		internal NGlyphRun CreateSlice(PerThreadPool pool, int fromOffset, int toOffset)
		{
			NGlyphRun subRun = pool.RentGlyphRun();

			int count = toOffset - fromOffset + 1;

			subRun.Layout = Layout;
			subRun.IsRightToLeft = IsRightToLeft;
			subRun.UsesFallbackFont = UsesFallbackFont;
			subRun.IsSingleRun = IsSingleRun;
			subRun.HasNewLine = HasNewLine;
			subRun.NeedsShaping = NeedsShaping;
			subRun.HasHiddenGlyphs = HasHiddenGlyphs;
			subRun.DefaultLevel = DefaultLevel;
			subRun.TextLength = TextLength;
			subRun.GlyphCount = count;
			subRun.Capacity = count;

			int fields = AllFieldsMask;

			if (subRun.GlyphCount > 0)
			{
				for (int m = 1; m <= LastFieldFlag; m <<= 1)
				{
					OptionFlags id = (OptionFlags)m;

					if ((fields & (int)id) != 0)
					{
						Array source = GetArray(id);
						if (source != null)
						{
							Array dest = subRun.CreateArray(id, count);
							Array.Copy(source, fromOffset, dest, 0, count);
						}
					}
				}
			}

			return subRun;
		}

		/// <summary>
		/// Adds addOffset to every live CharIndices entry, used to rebase a slice to its own
		/// character origin.
		/// </summary>
		internal void ShiftIndices(int addOffset)
		{
			if (addOffset == 0)
			{
				return;
			}

			int length = GlyphCount;
			int[] indices = CharIndices;

			for (int i = 0; i < length; i++)
			{
				indices[i] += addOffset;
			}
		}

		/// <summary>
		/// These variants take character offsets, turn them into a glyph range through
		/// GetVisualRange and then measure that range.
		/// </summary>
		internal NRange GetRangeExtent(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			return GetRange(from, to);
		}

		internal NRange GetScaledRangeExtent(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			NRange range = GetRange(from, to);
			range.Begin *= Layout.Font.dpiRatio;
			range.End *= Layout.Font.dpiRatio;

			return range;
		}

		internal NRange GetVerticalRangeExtent(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			return GetVerticalRange(from, to);
		}

		internal NRange GetScaledVerticalRange(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			NRange range = GetVerticalRange(from, to);
			range.Begin *= Layout.Font.dpiRatio;
			range.End *= Layout.Font.dpiRatio;

			return range;
		}

		internal NRange2D GetBounds2DFromChars(int fromOffset, int toOffset)
		{
			return ScaleRange2D(GetRangeBoxFromChars(fromOffset, toOffset));
		}

		internal NRange2D GetRangeBoxFromChars(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			return GetRangeBox(from, to);
		}

		internal NRange2D GetLogicalBoxFromChars(int fromOffset, int toOffset)
		{
			int from, to;
			GetVisualRange(fromOffset, toOffset, out from, out to);

			return GetLogicalBox(from, to);
		}

		#endregion

		#region Indexing

		/// <summary>
		/// Finds the first glyph of a character: linear scan after reordering, a windowed search
		/// for right-to-left runs, and otherwise the character index itself, which assumes glyph i
		/// belongs to character i.
		/// </summary>
		internal int ToVisualIndex(int charIndex)
		{
			if (IsSingleRun)
			{
				return FindLinearIndex(charIndex, true);
			}

			if (IsRightToLeft)
			{
				return FindNearbyIndex(charIndex, true);
			}

			return charIndex;
		}

		/// <summary>
		/// Same three cases as ToVisualIndex, but finds the last glyph for the character.
		/// </summary>
		internal int ToLogicalIndex(int charIndex)
		{
			if (IsSingleRun)
			{
				return FindLinearIndex(charIndex, false);
			}

			if (IsRightToLeft)
			{
				return FindNearbyIndex(charIndex, false);
			}

			return charIndex;
		}

		/// <summary>
		/// Scans from the front for the first glyph or from the back for the last; -1 when no glyph
		/// maps to the character.
		/// </summary>
		internal int FindLinearIndex(int charIndex, bool first)
		{
			int count = GlyphCount;

			if (count == 0)
			{
				return -1;
			}

			int[] indices = CharIndices;

			if (first)
			{
				for (int i = 0; i < count; i++)
				{
					if (indices[i] == charIndex)
					{
						return i;
					}
				}
			}
			else
			{
				for (int i = count - 1; i >= 0; i--)
				{
					if (indices[i] == charIndex)
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Binary-searches for the first glyph whose character index is at least charIndex,
		/// treating CharIndices as nearly sorted, then scans s_SearchRadius glyphs each side; with
		/// 20 glyphs and a hit at 10 the window is 4..16, and -1 is returned if the character is
		/// not there.
		/// </summary>
		internal int FindNearbyIndex(int charIndex, bool first)
		{
			int count = GlyphCount;

			if (count == 0)
			{
				return -1;
			}

			int low = 0;
			int high = count - 1;
			int[] indices = CharIndices;

			while (low < high)
			{
				int middle = (low + high) / 2;
				int value = indices[middle];

				if (value < charIndex)
				{
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}

			high = NMath.Min(count - 1, low + s_SearchRadius);
			low = NMath.Max(0, low - s_SearchRadius);

			if (first)
			{
				for (int i = low; i <= high; i++)
				{
					if (indices[i] == charIndex)
					{
						return i;
					}
				}
			}
			else
			{
				for (int i = high; i >= low; i--)
				{
					if (indices[i] == charIndex)
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// After reordering the whole run is returned whatever the offsets; otherwise the first
		/// glyph of fromOffset and last glyph of toOffset are widened to their cluster edges.
		/// </summary>
		internal void GetVisualRange(int fromOffset, int toOffset, out int begin, out int end)
		{
			if (IsSingleRun)
			{
				begin = 0;
				end = GlyphCount - 1;
				return;
			}

			begin = ToVisualIndex(fromOffset);
			end = ToLogicalIndex(toOffset);

			begin = ExpandClusterStart(begin);
			end = ExpandClusterEnd(end);
		}

		/// <summary>
		/// Applies only when bit 2 of Flags is set; it then walks back while CharClass and bit 1
		/// match the starting glyph, so for matching glyphs 3..6 a start at 5 returns 3.
		/// </summary>
		internal int ExpandClusterStart(int index)
		{
			bool isCluster = (Flags[index] & 2u) != 0u;

			if (isCluster)
			{
				CharClass charClass = CharClasses[index];
				uint mark = Flags[index] & 1u;

				index--;

				for (; index >= 0; index--)
				{
					CharClass currentClass = CharClasses[index];
					uint currentMark = Flags[index] & 1u;

					if (currentClass != charClass || mark != currentMark)
					{
						break;
					}
				}

				index++;
			}

			return index;
		}

		/// <summary>
		/// Mirror of ExpandClusterStart, walking forward up to GlyphCount - 1.
		/// </summary>
		internal int ExpandClusterEnd(int index)
		{
			bool isCluster = (Flags[index] & 2u) != 0u;

			if (isCluster)
			{
				CharClass charClass = CharClasses[index];
				uint mark = Flags[index] & 1u;

				index++;

				for (; index < GlyphCount; index++)
				{
					CharClass currentClass = CharClasses[index];
					uint currentMark = Flags[index] & 1u;

					if (currentClass != charClass || mark != currentMark)
					{
						break;
					}
				}

				index--;
			}

			return index;
		}

		/// <summary>
		/// Maps a glyph range back to characters: the whole text after reordering, the lowest and
		/// highest character over both edge clusters for right-to-left runs, otherwise the two
		/// glyphs' characters directly; the pair is swapped so fromChar never exceeds toChar.
		/// </summary>
		internal void GetCharBounds(int fromGlyph, int toGlyph, out int fromChar, out int toChar)
		{
			if (IsSingleRun)
			{
				fromChar = 0;
				toChar = TextLength - 1;
			}
			else if (IsRightToLeft)
			{
				int fromStart = ExpandClusterStart(fromGlyph);
				int fromEnd = ExpandClusterEnd(fromGlyph);
				int toStart = ExpandClusterStart(toGlyph);
				int toEnd = ExpandClusterEnd(toGlyph);

				fromChar = CharIndices[fromStart];
				fromStart++;

				for (; fromStart <= fromEnd; fromStart++)
				{
					fromChar = NMath.Min(fromChar, CharIndices[fromStart]);
				}

				toChar = CharIndices[toStart];
				toStart++;

				for (; toStart <= toEnd; toStart++)
				{
					toChar = NMath.Max(toChar, CharIndices[toStart]);
				}
			}
			else
			{
				fromChar = CharIndices[fromGlyph];
				toChar = CharIndices[toGlyph];
			}

			if (fromChar > toChar)
			{
				int temp = fromChar;
				fromChar = toChar;
				toChar = temp;
			}
		}

		internal void OnGlyphsChanged(int fromOffset, int toOffset)
		{
		}

		#endregion

		#region Pooling

		/// <summary>
		/// Returns the run to its pool: first GlyphCount entries of arrays are zeroed according to
		/// the masks, scalar state is reset and the instance is pushed onto the pool list, after
		/// which the caller must not touch it.
		/// </summary>
		internal void Reset()
		{
			if (GlyphCount > 0)
			{
				for (int m = 1; m <= LastFieldFlag; m <<= 1)
				{
					OptionFlags id = (OptionFlags)m;

					bool clear;

					// Flags missing from KeptFieldsMask are always cleared; kept flags in
					// ReusableFieldsMask only when IsReusable; any other kept flag only when it is
					// the IsDeleted array and glyphs were hidden.
					if ((KeptFieldsMask & m) == 0)
					{
						clear = true;
					}
					else if ((ReusableFieldsMask & m) != 0)
					{
						clear = IsReusable;
					}
					else
					{
						clear = (m & (int)OptionFlags.Option8) != 0 && HasHiddenGlyphs;
					}

					if (clear)
					{
						Array array = GetArray(id);
						if (array != null)
						{
							Array.Clear(array, 0, GlyphCount);
						}
					}
				}
			}

			Layout = null;
			IsRightToLeft = false;
			UsesFallbackFont = false;
			HasNewLine = false;
			HasHiddenGlyphs = false;
			NeedsShaping = false;
			IsSingleRun = false;
			DefaultLevel = 0;
			TextLength = 0;
			IsReusable = false;
			GlyphCount = 0;
			// These arrays are dropped rather than cleared, so the next user of the instance
			// allocates them again.
			BidiLevels = null;
			BreakKinds = null;
			m_Spans = null;
			Decorations = null;

			// The lock on SyncRoot guards the singly linked free list formed by RunPool and
			// NextPooled.
			lock (Owner.SyncRoot)
			{
				NextPooled = Owner.RunPool;
				Owner.RunPool = this;
			}
		}

		#endregion

		#region Positions & Lines

		/// <summary>
		/// Writes, for each character, the pen position after its glyph into positions[offset +
		/// character], and advances the shared position; with position 100, glyph positions 0 and
		/// 10 and advances 10 and 5, it writes 110 and 115 and leaves position at 115.
		/// </summary>
		internal void ComputePositions(int offset, ref double position, double[] positions)
		{
			int count = GlyphCount;

			if (count == 0)
			{
				return;
			}

			bool[] isDeleted = IsDeleted;
			int[] displacements = Displacements;
			int[] indices = CharIndices;
			double[] glyphPositions = Positions;
			GlyphInfo[] glyphs = Glyphs;
			double scale = Layout.PixelScale;

			double current = position;
			int last = count - 1;

			if (IsRightToLeft)
			{
				RunSplitter splitter = new RunSplitter(CharClasses, count);
				NRangeI range = default(NRangeI);

				while (splitter.NextRun(ref range))
				{
					for (int i = range.Begin; i <= range.End; i++)
					{
						int charIndex = indices[i];

						// Deleted or displaced glyphs repeat the last written value instead of
						// adding their own advance.
						if (isDeleted[i] || displacements[i] != 0)
						{
							positions[offset + charIndex] = current;
						}
						else
						{
							current = position + glyphPositions[i] + glyphs[i].Advance * scale;
							positions[offset + charIndex] = current;
						}
					}

					//clustered glyphs share the rightmost position of their cluster
					if ((Flags[range.Begin] & 2u) != 0u)
					{
						int clusterStart = range.Begin;

						while (clusterStart <= range.End)
						{
							bool isMarked = (Flags[clusterStart] & 1u) != 0u;
							int clusterEnd = clusterStart + 1;

							for (; clusterEnd <= range.End; clusterEnd++)
							{
								if (((Flags[clusterEnd] & 1u) != 0u) != isMarked)
								{
									break;
								}
							}

							clusterEnd--;

							if (clusterStart != clusterEnd)
							{
								double maxPosition = positions[offset + indices[clusterStart]];

								for (int i = clusterStart + 1; i <= clusterEnd; i++)
								{
									maxPosition = NMath.Max(positions[offset + indices[i]], maxPosition);
								}

								for (int i = clusterStart; i <= clusterEnd; i++)
								{
									positions[offset + indices[i]] = maxPosition;
								}
							}

							clusterStart = clusterEnd + 1;
						}
					}
				}

				// The end position is the largest value among the last glyph and up to
				// s_SearchRadius glyphs before it, because visual order leaves the rightmost edge
				// near the end but not always last.
				position = positions[offset + indices[last]];

				int first = NMath.Max(0, last - s_SearchRadius);

				for (int i = last; i >= first; i--)
				{
					double value = positions[offset + indices[i]];

					if (value > position)
					{
						position = value;
					}
				}

				return;
			}

			// Fast path: with no hidden glyphs and no shaping every glyph counts and glyph i is
			// written for character i in order.
			if (!HasHiddenGlyphs && !NeedsShaping)
			{
				for (int i = 0; i < count; i++)
				{
					current = position + glyphPositions[i] + glyphs[i].Advance * scale;
					positions[offset++] = current;
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (isDeleted[i] || displacements[i] != 0)
					{
						positions[offset++] = current;
					}
					else
					{
						current = position + glyphPositions[i] + glyphs[i].Advance * scale;
						positions[offset++] = current;
					}
				}
			}

			position = current;
		}

		/// <summary>
		/// Maps a character to its glyph, takes the span holding that glyph and returns the
		/// character of the span's Index glyph.
		/// </summary>
		internal int GetCaretIndex(int charIndex)
		{
			int index = ToVisualIndex(charIndex);
			index = GetSpan(index).Index;

			return CharIndices[index];
		}

		/// <summary>
		/// Returns GetSpan(0).Level for negative input; otherwise finds the next cluster start
		/// after the span of the character's glyph and returns its character, or TextLength when
		/// none follows.
		/// </summary>
		internal int GetLineStart(int charIndex)
		{
			int count = GlyphCount;

			if (charIndex < 0)
			{
				return GetSpan(0).Level;
			}

			int index = ToVisualIndex(charIndex);
			index = NextCluster(GetSpan(index).Start);

			if (index >= count)
			{
				return TextLength;
			}

			return CharIndices[index];
		}

		/// <summary>
		/// Returns -1 for character 0 and GetSpan(TextLength - 1).Level at or past the end;
		/// otherwise returns the character of the cluster start before the span of the character's
		/// glyph.
		/// </summary>
		internal int GetLineEnd(int charIndex)
		{
			if (charIndex == 0)
			{
				return -1;
			}

			if (charIndex >= TextLength)
			{
				return GetSpan(TextLength - 1).Level;
			}

			int index = ToVisualIndex(charIndex);
			index = PreviousCluster(GetSpan(index).Index);

			return CharIndices[index];
		}

		/// <summary>
		/// Scans back for a visible cluster start but never tests glyph 0, returning 0 when nothing
		/// else is found.
		/// </summary>
		internal int PreviousCluster(int index)
		{
			index--;

			for (; index > 0; index--)
			{
				if (!IsDeleted[index] && IsClusterStart[index])
				{
					return index;
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns GlyphCount when no later visible cluster start exists, so NextCluster(i) - 1 is
		/// always the last glyph of i's cluster.
		/// </summary>
		internal int NextCluster(int index)
		{
			int length = GlyphCount;

			index++;

			for (; index < length; index++)
			{
				if (!IsDeleted[index] && IsClusterStart[index])
				{
					return index;
				}
			}

			return length;
		}

		/// <summary>
		/// Finds the cluster around a glyph and returns its glyph bounds, lowest and highest
		/// character and x extent; the first glyph's extent counts even if hidden, later glyphs
		/// only when visible and not displaced.
		/// </summary>
		internal LayoutEntry GetSpan(int index)
		{
			int first = index;
			int last = index;

			if (!IsDeleted[index] && IsClusterStart[index])
			{
				last = NextCluster(index) - 1;
			}
			else
			{
				first = PreviousCluster(index);
				last = NextCluster(index) - 1;
			}

			int minChar = CharIndices[first];
			int maxChar = minChar;

			double scale = Layout.PixelScale;
			double minX = Positions[first];
			double maxX = minX + Glyphs[first].Advance * scale;

			for (int i = first + 1; i <= last; i++)
			{
				int charIndex = CharIndices[i];

				if (charIndex < minChar)
				{
					minChar = charIndex;
				}
				else if (charIndex > maxChar)
				{
					maxChar = charIndex;
				}

				if (!IsDeleted[i] && Displacements[i] == 0)
				{
					minX = NMath.Min(minX, Positions[i]);
					maxX = NMath.Max(maxX, Positions[i] + Glyphs[i].Advance * scale);
				}
			}

			return new LayoutEntry(first, last, minChar, maxChar, minX, maxX);
		}

		/// <summary>
		/// Writes cluster-start flags per character; when glyphs were hidden, a deleted glyph
		/// always gets false.
		/// </summary>
		internal void GetLineFlags(int offset, bool[] flags)
		{
			int count = GlyphCount;

			if (!HasHiddenGlyphs)
			{
				for (int i = 0; i < count; i++)
				{
					flags[offset + CharIndices[i]] = IsClusterStart[i];
				}
				return;
			}

			for (int i = 0; i < count; i++)
			{
				flags[offset + CharIndices[i]] = !IsDeleted[i] && IsClusterStart[i];
			}
		}

		#endregion

		#region Field Arrays

		/// <summary>
		/// Allocates at Capacity any requested array that is still null, leaving existing arrays
		/// and their contents alone.
		/// </summary>
		internal void EnsureFields(OptionFlags fields)
		{
			for (int m = 1; m <= LastFieldFlag; m <<= 1)
			{
				OptionFlags id = (OptionFlags)m;

				if ((id & fields) != 0 && GetArray(id) == null)
				{
					CreateArray(id, Capacity);
				}
			}
		}

		/// <summary>
		/// Single mapping from flag to array that every generic loop relies on; a new per-glyph
		/// array must be added here and in CreateArray, or it will not be grown, copied, reversed
		/// or cleared.
		/// </summary>
		private Array GetArray(OptionFlags code)
		{
			switch (code)
			{
				case OptionFlags.Option1:
					return CharIndices;
				case OptionFlags.Option2:
					return CharClasses;
				case OptionFlags.Option4:
					return Glyphs;
				case OptionFlags.Option8:
					return IsDeleted;
				case OptionFlags.Option16:
					return Displacements;
				case OptionFlags.Option32:
					return IsClusterStart;
				case OptionFlags.Option64:
					return PreOffsets;
				case OptionFlags.Option128:
					return YOffsets;
				case OptionFlags.Option256:
					return PostOffsets;
				case OptionFlags.Option512:
					return ExtraOffsets;
				case OptionFlags.Option1024:
					return Positions;
				case OptionFlags.Option2048:
					return YPositions;
				case OptionFlags.Option4096:
					return Ends;
				case OptionFlags.Option8192:
					return YEnds;
				case OptionFlags.Option16384:
					return VariantIndices;
				case OptionFlags.Option32768:
					return Flags;
				case OptionFlags.Option65536:
					return BidiLevels;
				case OptionFlags.Option131072:
					return BreakKinds;
				case OptionFlags.Option262144:
					return Decorations;
				case OptionFlags.Option524288:
					return Characters;
				default:
					return null;
			}
		}

		/// <summary>
		/// Replaces the field with a fresh zeroed array; previous contents are lost unless the
		/// caller kept the old array, as Grow does.
		/// </summary>
		private Array CreateArray(OptionFlags code, int capacity)
		{
			switch (code)
			{
				case OptionFlags.Option1:
					CharIndices = new int[capacity];
					return CharIndices;
				case OptionFlags.Option2:
					CharClasses = new CharClass[capacity];
					return CharClasses;
				case OptionFlags.Option4:
					Glyphs = new GlyphInfo[capacity];
					return Glyphs;
				case OptionFlags.Option8:
					IsDeleted = new bool[capacity];
					return IsDeleted;
				case OptionFlags.Option16:
					Displacements = new int[capacity];
					return Displacements;
				case OptionFlags.Option32:
					IsClusterStart = new bool[capacity];
					return IsClusterStart;
				case OptionFlags.Option64:
					PreOffsets = new double[capacity];
					return PreOffsets;
				case OptionFlags.Option128:
					YOffsets = new double[capacity];
					return YOffsets;
				case OptionFlags.Option256:
					PostOffsets = new double[capacity];
					return PostOffsets;
				case OptionFlags.Option512:
					ExtraOffsets = new double[capacity];
					return ExtraOffsets;
				case OptionFlags.Option1024:
					Positions = new double[capacity];
					return Positions;
				case OptionFlags.Option2048:
					YPositions = new double[capacity];
					return YPositions;
				case OptionFlags.Option4096:
					Ends = new double[capacity];
					return Ends;
				case OptionFlags.Option8192:
					YEnds = new double[capacity];
					return YEnds;
				case OptionFlags.Option16384:
					VariantIndices = new byte[capacity];
					return VariantIndices;
				case OptionFlags.Option32768:
					Flags = new uint[capacity];
					return Flags;
				case OptionFlags.Option524288:
					Characters = new char[capacity];
					return Characters;
				case OptionFlags.Option65536:
					BidiLevels = new short[capacity];
					return BidiLevels;
				case OptionFlags.Option131072:
					BreakKinds = new BreakKind[capacity];
					return BreakKinds;
				case OptionFlags.Option262144:
					Decorations = new GlyphAnchorState[capacity];
					return Decorations;
				default:
					return null;
			}
		}

		/// <summary>
		/// Reverses every existing array over min..max; Displacements are also negated because a
		/// relative offset to a base glyph points the other way after reversal, so -1 at index 3 in
		/// a reversal of 2..3 becomes +1 at index 2.
		/// </summary>
		internal void ReverseFields(int min, int max)
		{
			for (int j = 1; j <= LastFieldFlag; j <<= 1)
			{
				OptionFlags flag = (OptionFlags)j;

				if (flag == OptionFlags.Option16)
				{
					if (Displacements != null)
					{
						int from = min;
						int to = max;
						int[] displacements = Displacements;

						for (; from < to; from++, to--)
						{
							int val = displacements[from];
							displacements[from] = -displacements[to];
							displacements[to] = -val;
						}

						if (from == to)
						{
							displacements[from] = -displacements[from];
						}
					}
				}
				else
				{
					Array array = GetArray(flag);
					if (array != null)
					{
						Array.Reverse(array, min, max - min + 1);
					}
				}
			}
		}

		/// <summary>
		/// Makes room at index by shifting every array right by one; the new slot still holds the
		/// old entry at index until the caller overwrites it, and spans are shifted to match.
		/// </summary>
		internal void InsertGlyph(int index)
		{
			int length = GlyphCount + 1;

			if (Capacity < length)
			{
				Grow(GlyphCount + 1);
			}

			for (int j = 1; j <= LastFieldFlag; j <<= 1)
			{
				Array array = GetArray((OptionFlags)j);
				if (array != null && index < GlyphCount)
				{
					Array.Copy(array, index, array, index + 1, GlyphCount - index);
				}
			}

			if (m_Spans != null)
			{
				ShiftSpans(index);
			}

			GlyphCount++;
		}

		/// <summary>
		/// Copies one glyph's entries between slots through boxed GetValue and SetValue on every
		/// existing array.
		/// </summary>
		internal void CopyGlyph(int sourceIndex, int targetIndex)
		{
			for (int j = 1; j <= LastFieldFlag; j <<= 1)
			{
				Array array = GetArray((OptionFlags)j);
				if (array != null)
				{
					array.SetValue(array.GetValue(sourceIndex), targetIndex);
				}
			}
		}

		/// <summary>
		/// Sets Capacity to twice the request (101 becomes 202) and reallocates only arrays that
		/// exist, copying their first GlyphCount entries.
		/// </summary>
		internal void Grow(int capacity)
		{
			Capacity = capacity * 2;

			for (int m = 1; m <= LastFieldFlag; m <<= 1)
			{
				OptionFlags id = (OptionFlags)m;
				Array previousArray = GetArray(id);

				if (previousArray != null)
				{
					CreateArray(id, Capacity);
					Array nextArray = GetArray(id);

					if (GlyphCount > 0)
					{
						Array.Copy(previousArray, 0, nextArray, 0, GlyphCount);
					}
				}
			}
		}

		/// <summary>
		/// Copies the inclusive range into target starting at targetIndex for arrays present in
		/// both runs; the target's GlyphCount is left as it was.
		/// </summary>
		internal void AppendRange(NGlyphRun target, NRangeI range, int targetIndex)
		{
			int length = range.GetLength();
			int copyCount = length + 1;
			int lastIndex = length + targetIndex;

			if (lastIndex >= target.GlyphCount)
			{
				int newCapacity = target.GlyphCount + (lastIndex - target.GlyphCount);
				if (target.Capacity < newCapacity)
				{
					target.Grow(newCapacity);
				}
			}

			for (int m = 1; m <= LastFieldFlag; m <<= 1)
			{
				Array arrSource = GetArray((OptionFlags)m);
				Array arrDest = target.GetArray((OptionFlags)m);
				if (arrSource != null && arrDest != null)
				{
					Array.Copy(arrSource, range.Begin, arrDest, targetIndex, copyCount);
				}
			}
		}

		/// <summary>
		/// Copies entry sourceIndex of this run into entry targetIndex of the run passed as target,
		/// for arrays present in both.
		/// </summary>
		internal void CopyGlyphFrom(NGlyphRun target, int sourceIndex, int targetIndex)
		{
			for (int m = 1; m <= LastFieldFlag; m <<= 1)
			{
				Array sourceArray = GetArray((OptionFlags)m);
				Array targetArray = target.GetArray((OptionFlags)m);
				if (sourceArray != null && targetArray != null)
				{
					targetArray.SetValue(sourceArray.GetValue(sourceIndex), targetIndex);
				}
			}
		}

		#endregion

		#region Line Extraction

		/// <summary>
		/// Slices the glyphs covering the character range, rebases their character indices,
		/// rescales them by scale and re-adjusts their positions; the caller receives a pooled run.
		/// </summary>
		internal NGlyphRun ExtractLine(PerThreadPool pool, double scale, ref int fromCharOffset, ref int toCharOffset)
		{
			int from, to;
			GetVisualRange(fromCharOffset, toCharOffset, out from, out to);

			NGlyphRun subRun = CreateSlice(pool, from, to);

			subRun.ShiftIndices(-fromCharOffset);
			subRun.Rescale(scale);

			AlignKind alignKind = Layout.GetGlyphMapping(false);
			PositionAdjuster.ApplyConditional(alignKind, subRun, 0, subRun.GlyphCount - 1, false);

			return subRun;
		}

		/// <summary>
		/// Switches the run to metrics scaled by factor; glyphs of the old main font are reloaded
		/// from the new font, glyphs from fallback fonts from their own font scaled by the same
		/// factor, and x positions and pre offsets are multiplied.
		/// </summary>
		private void Rescale(double factor)
		{
			NOTFontService fontService = Layout.Font.FontService;
			ScaledFont oldFont = Layout.Font;
			ScaledFontMetrics newMetrics = fontService.GetMetrics(Layout.Font.Descriptor.ScaleSize(factor));
			ScaledFont newFont = newMetrics.Font;

			Layout = newMetrics;

			int count = GlyphCount;
			GlyphInfo[] glyphs = Glyphs;

			for (int i = 0; i < count; i++)
			{
				GlyphInfo glyph = glyphs[i];
				ushort glyphIndex = glyph.GlyphIndex;

				if (object.ReferenceEquals(glyph.Font, oldFont))
				{
					glyph = newFont.glyphCache[(int)glyphIndex];
					if (glyph == null)
					{
						glyph = newFont.GetGlyph(glyphIndex);
					}
				}
				else
				{
					ScaledFontMetrics fallbackMetrics = fontService.GetMetrics(glyph.Font.Descriptor.ScaleSize(factor));
					glyph = fallbackMetrics.Font.glyphCache[(int)glyphIndex];
					if (glyph == null)
					{
						glyph = fallbackMetrics.Font.GetGlyph(glyphIndex);
					}
				}

				glyphs[i] = glyph;
			}

			double[] positions = Positions;
			double[] ends = Ends;
			double[] preOffsets = PreOffsets;

			for (int i = 0; i < count; i++)
			{
				positions[i] *= factor;
				// Ends are reset to the scaled positions rather than scaled separately.
				ends[i] = Positions[i];
				preOffsets[i] *= factor;
			}

			// Vertical arrays are rescaled only for reusable runs.
			if (IsReusable)
			{
				double[] yPositions = YPositions;
				double[] yEnds = YEnds;
				double[] yOffsets = YOffsets;

				for (int i = 0; i < count; i++)
				{
					yPositions[i] *= factor;
					yEnds[i] = YPositions[i];
					yOffsets[i] *= factor;
				}
			}
		}

		/// <summary>
		/// Finds the last visible glyph whose right edge fits width, then backs off while edges
		/// exceed width minus probeLength, and returns the remaining room in thirds of probeLength
		/// capped at 3; with width 100, probeLength 9 and final edge 94 the result is 2.
		/// </summary>
		internal int FindBreakPoint(int fromOffset, int toOffset, double width, out int breakIndex, out double breakPosition)
		{
			breakPosition = 0d;
			breakIndex = toOffset;

			// Ranges of at most two glyphs return 0 at once with breakIndex at toOffset and
			// breakPosition 0.
			if (toOffset - fromOffset <= 1)
			{
				return 0;
			}

			width *= Layout.Font.inverseDpiRatio;

			double[] positions = Positions;
			double[] preOffsets = PreOffsets;
			double[] postOffsets = PostOffsets;
			int[] displacements = Displacements;
			bool[] isDeleted = IsDeleted;
			GlyphInfo[] glyphs = Glyphs;
			GlyphInfo glyph;

			double scale = Layout.PixelScale;
			bool fits = false;
			bool overflows = false;

			for (int i = fromOffset; i <= toOffset; i++)
			{
				glyph = glyphs[i];

				if (!isDeleted[i] && displacements[i] == 0)
				{
					double right = positions[i] + preOffsets[i] + postOffsets[i] + glyph.Advance * scale;

					if (right <= width)
					{
						fits = true;
						breakIndex = i;
						breakPosition = right;
					}
					else
					{
						overflows = true;
						break;
					}
				}
			}

			// Unless some glyph fits and a later one overflows, there is no break: breakIndex is
			// reset to toOffset and 0 is returned.
			if (!(overflows & fits))
			{
				breakIndex = toOffset;
				return 0;
			}

			double limit = width - Layout.Font.probeLength;

			for (int i = breakIndex; i > fromOffset; i--)
			{
				glyph = glyphs[i];

				if (!isDeleted[i] && displacements[i] == 0)
				{
					double right = positions[i] + preOffsets[i] + postOffsets[i] + glyph.Advance * scale;

					if (!(right > limit))
					{
						break;
					}

					breakIndex = i - 1;
				}
			}

			glyph = glyphs[breakIndex];
			breakPosition = positions[breakIndex] + preOffsets[breakIndex] + postOffsets[breakIndex] + glyph.Advance * scale;

			return NMath.Min(3, (int)((width - breakPosition) / (Layout.Font.probeLength / 3d)));
		}

		#endregion

		#region Kerning & Substitution

		/// <summary>
		/// Applies pair kerning per font range; the key holds the previous glyph index in the low
		/// 16 bits and the current one in the high 16, so glyphs 0x24 then 0x56 give 0x00560024.
		/// </summary>
		internal void ApplyKerning(int fromOffset, int toOffset)
		{
			GlyphRunCursor cursor = new GlyphRunCursor(this, fromOffset, toOffset);
			NRangeI range = default(NRangeI);
			GlyphInfo[] glyphs = Glyphs;

			while (cursor.MoveNextRange(ref range))
			{
				fromOffset = range.Begin;
				toOffset = range.End;

				ScaledFont scaledFont = glyphs[fromOffset].Font;
				NMap<uint, short> kerningPairs = scaledFont.font.KerningPairs;

				if (kerningPairs != null)
				{
					int previous = -1;
					bool[] isDeleted = IsDeleted;
					double[] preOffsets = PreOffsets;
					double[] postOffsets = PostOffsets;
					double unitScale = scaledFont.scaler.UnitScale * Layout.PixelScale;

					for (int i = fromOffset; i <= toOffset; i++)
					{
						GlyphInfo glyph = glyphs[i];

						// Kind 3 glyphs are skipped, so pairs form across them, and the font-unit
						// value is scaled and added to both offsets of the second glyph.
						if (!isDeleted[i] && glyph.Kind != 3)
						{
							if (previous != -1)
							{
								uint pair = (uint)glyphs[previous].GlyphIndex | ((uint)glyph.GlyphIndex << 16);
								short kerning;

								if (kerningPairs.TryGet(pair, out kerning))
								{
									double offset = unitScale * kerning;
									preOffsets[i] += offset;
									postOffsets[i] += offset;
								}
							}

							previous = i;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a nonzero order from the font's ordering table for glyphs whose character has a
		/// script flag, and sorts each maximal stretch of nonzero orders, descending when the first
		/// glyph is right-to-left, tracking the original glyph positions in glyphOrder.
		/// </summary>
		internal void ApplyGlyphSubstitution(int fromOffset, int toOffset)
		{
			int count = toOffset - fromOffset + 1;

			if (count == 0)
			{
				return;
			}

			GlyphInfo[] glyphs = Glyphs;
			ScaledFont scaledFont = glyphs[fromOffset].Font;
			KerningTable orderTable = scaledFont.font.OrderingTable;

			if (orderTable == null || orderTable.Count == 0)
			{
				return;
			}

			int slot = 0;
			ushort[] orders = null;
			char[] characters = Characters;
			int[] indices = CharIndices;
			ScriptFlag[] scriptFlags = ScriptFlagData.Instance.Values;

			for (int i = fromOffset; i <= toOffset; i++)
			{
				char character = characters[indices[i]];

				if (scriptFlags[(int)character] != 0)
				{
					ushort order = orderTable.GetOrder(glyphs[i].GlyphIndex);

					if (order != 0)
					{
						if (orders == null)
						{
							orders = new ushort[count];
						}

						orders[slot] = order;
					}
				}

				slot++;
			}

			if (orders == null)
			{
				return;
			}

			bool changed = false;
			bool isRtl = IsRtlAt(fromOffset);

			int[] glyphOrder = new int[count];
			slot = 0;

			for (int i = fromOffset; i <= toOffset; i++)
			{
				glyphOrder[slot++] = i;
			}

			for (int i = 0; i < count; i++)
			{
				if (orders[i] != 0)
				{
					int runEnd = i;

					for (; runEnd < count; runEnd++)
					{
						if (orders[runEnd] == 0)
						{
							break;
						}
					}

					bool swapped = SortByOrder(orders, glyphOrder, i, runEnd - 1, isRtl);
					changed |= swapped;

					// Setting i to runEnd skips the zero entry that ended the stretch once the
					// loop increments.
					i = runEnd;
				}
			}

			if (changed)
			{
				NGlyphRun slice = CreateSlice(Owner, fromOffset, toOffset);

				for (int i = 0; i < count; i++)
				{
					slice.CopyGlyphFrom(this, glyphOrder[i] - fromOffset, fromOffset + i);
				}
			}
		}

		/// <summary>
		/// Stable bubble sort over the inclusive range that moves glyphOrder in step with orders
		/// and reports whether anything moved; ascending [3,1,2] becomes [1,2,3].
		/// </summary>
		private static bool SortByOrder(ushort[] orders, int[] glyphOrder, int fromIndex, int toIndex, bool descending)
		{
			bool changed = false;
			bool swapped;

			do
			{
				swapped = false;

				for (int i = fromIndex; i < toIndex; i++)
				{
					ushort current = orders[i];
					ushort next = orders[i + 1];

					bool swap;

					if (descending)
					{
						swap = current < next;
					}
					else
					{
						swap = current > next;
					}

					if (swap)
					{
						changed = true;
						swapped = true;

						orders[i] = next;
						orders[i + 1] = current;

						int temp = glyphOrder[i];
						glyphOrder[i] = glyphOrder[i + 1];
						glyphOrder[i + 1] = temp;
					}
				}
			}
			while (swapped);

			return changed;
		}

		/// <summary>
		/// Gives every visible Kind 3 glyph a negative displacement to the latest visible glyph of
		/// another kind: a base at 4 with Kind 3 glyphs at 5 and 6 yields -1 and -2; before any
		/// base they point at glyph 0.
		/// </summary>
		internal void ResolveSpacing(int fromOffset, int toOffset)
		{
			int baseIndex = 0;

			bool[] isDeleted = IsDeleted;
			int[] displacements = Displacements;
			GlyphInfo[] glyphs = Glyphs;

			for (int i = fromOffset; i <= toOffset; i++)
			{
				if (!isDeleted[i])
				{
					if (glyphs[i].Kind == 3)
					{
						displacements[i] = baseIndex - i;
					}
					else
					{
						baseIndex = i;
					}
				}
			}
		}

		#endregion

		#region Scaling

		/// <summary>
		/// These helpers convert unscaled run units to device units with the font's dpiRatio.
		/// </summary>
		internal double ScaleToDevice(double value)
		{
			return value * Layout.Font.dpiRatio;
		}

		internal NRange ScaleRange(NRange range)
		{
			double scale = Layout.Font.dpiRatio;

			range.Begin *= scale;
			range.End *= scale;

			return range;
		}

		internal NRange2D ScaleRange2D(NRange2D range2D)
		{
			double scale = Layout.Font.dpiRatio;

			range2D.XMin *= scale;
			range2D.XMax *= scale;
			range2D.YMin *= scale;
			range2D.YMax *= scale;

			return range2D;
		}

		#endregion

		#region Spans

		/// <summary>
		/// The first call creates the list and restarts ApplySpans at span 0; later calls only grow
		/// capacity so the AddFast calls that follow have room.
		/// </summary>
		internal void ReserveSpans(int count)
		{
			if (m_Spans == null)
			{
				m_Spans = new NList<IndexSpan>(count);
				m_SpanIndex = 0;
				return;
			}

			m_Spans.EnsureCapacity(m_Spans.ItemCount + count);
		}

		/// <summary>
		/// Stores the pair shifted by offset into glyph coordinates.
		/// </summary>
		internal void AddSpan(int offset, int start, int end)
		{
			m_Spans.AddFast(new IndexSpan(offset + start, offset + end));
		}

		/// <summary>
		/// Binary-searches for the first span whose Start is at or after index, assuming spans
		/// sorted by Start, then bumps Start and End at or after index for it and every later span;
		/// spans (2,5) and (8,9) with an insertion at 6 become (2,5) and (9,10).
		/// </summary>
		internal void ShiftSpans(int index)
		{
			int count = m_Spans.ItemCount;
			IndexSpan span;
			IndexSpan[] spans = m_Spans.Storage;

			int last = count - 1;
			int low = 0;
			int high = last;

			while (low < high)
			{
				int middle = (low + high) / 2;
				span = spans[middle];

				if (index > span.Start)
				{
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}

			for (; low <= last; low++)
			{
				span = spans[low];

				if (span.End >= index)
				{
					span.End++;
				}

				if (span.Start >= index)
				{
					span.Start++;
				}

				spans[low] = span;
			}
		}

		/// <summary>
		/// Applies pending spans in order while their Start is at most limit; m_SpanIndex persists
		/// between calls, so each span is applied once.
		/// </summary>
		internal void ApplySpans(int limit)
		{
			if (m_Spans == null)
			{
				return;
			}

			char[] characters = Characters;
			int count = m_Spans.ItemCount;
			IndexSpan[] spans = m_Spans.Storage;

			while (m_SpanIndex < count)
			{
				IndexSpan span = spans[m_SpanIndex];

				int target = span.Start;

				if (target > limit)
				{
					break;
				}

				int source = span.End;
				int next = source + 1;

				// Steps target back and next forward over the marker characters U+FFFF and U+FFFE.
				for (; characters[target] == '\uFFFF' || characters[target] == '\uFFFE'; target--)
				{
				}

				for (; characters[next] == '\uFFFF' || characters[next] == '\uFFFE'; next++)
				{
				}

				// Moves glyphs source..next-1 to end just before target: with source 2, next 4 and
				// target 7, glyphs 4..6 shift to 2..4 and the saved pair lands at 5..6.
				if (next != target)
				{
					int movedCount = next - source;
					int shiftCount = target - next;
					int insertIndex = target - movedCount;

					NGlyphRun moved = CreateSlice(Owner, source, source + movedCount - 1);

					for (int i = 0; i < shiftCount; i++)
					{
						CopyGlyph(next + i, source + i);
					}

					moved.AppendRange(this, new NRangeI(0, moved.GlyphCount - 1), insertIndex);
					// The temporary slice goes back to the pool once its glyphs are copied in.
					moved.Reset();
				}

				m_SpanIndex++;
			}
		}

		#endregion

		#region Glyph Editing

		/// <summary>
		/// Setting HasHiddenGlyphs makes ComputePositions and GetLineFlags take their checking
		/// paths and makes Reset clear IsDeleted.
		/// </summary>
		internal void MarkDeleted(int index)
		{
			IsDeleted[index] = true;
			HasHiddenGlyphs = true;
		}

		/// <summary>
		/// Keeps the glyph's current font and only swaps the glyph index, loading from the font's
		/// cache when possible.
		/// </summary>
		internal void ReplaceGlyph(int index, ushort glyphIndex)
		{
			ScaledFont scaledFont = Glyphs[index].Font;
			GlyphInfo glyph = scaledFont.glyphCache[(int)glyphIndex];

			if (glyph == null)
			{
				glyph = scaledFont.GetGlyph(glyphIndex);
			}

			Glyphs[index] = glyph;
		}

		/// <summary>
		/// Walks glyphs with entry anchors: a glyph after a previous one that also has an exit gets
		/// the accumulated vertical shift and a post-offset correction on itself or on the previous
		/// glyph; non-attached glyphs end the chain, flagged endings undo the shift along it, and
		/// Decorations is dropped afterwards.
		/// </summary>
		internal void ApplyDecorations(bool attachToCurrent)
		{
			if (Decorations == null)
			{
				return;
			}

			int start = 0;
			int end = GlyphCount;
			int chainStart = -1;
			int previous = -1;

			NPoint entry = NPoint.Zero;
			NPoint exit = NPoint.Zero;
			double yShift = 0d;

			for (int i = start; i != end; i++)
			{
				GlyphAnchorState state = Decorations[i];

				if (state.HasEntry)
				{
					if (previous >= 0 && state.HasExit)
					{
						entry = state.EntryPoint;

						double dx = exit.X - entry.X;
						double dy = exit.Y - entry.Y;

						yShift += dy;
						YOffsets[i] += yShift;

						if (attachToCurrent)
						{
							double advance = Glyphs[i].Advance * Layout.PixelScale;
							PostOffsets[i] += -(dx + advance);
						}
						else
						{
							// With exit.X 30, entry.X 5 and a scaled previous advance of 40, the
							// previous glyph's post offset changes by 25 - 40 = -15.
							double advance = Glyphs[previous].Advance * Layout.PixelScale;
							PostOffsets[previous] += dx - advance;
						}
					}

					previous = i;

					if (state.IsAttached)
					{
						exit = state.ExitPoint;

						if (chainStart < 0)
						{
							chainStart = i;
						}
					}
					else
					{
						if (state.IsFlagged && chainStart >= 0 && previous >= 0)
						{
							int chainEnd = previous;

							if (Decorations[i].HasExit)
							{
								chainEnd++;
							}

							for (int j = chainStart; j != chainEnd; j++)
							{
								if (Decorations[j].HasEntry)
								{
									YOffsets[j] += -yShift;
								}
							}
						}

						chainStart = previous = -1;
						yShift = 0d;
					}
				}
			}

			Decorations = null;
		}

		/// <summary>
		/// True when the second glyph's ink start (position plus left bearing) is at or before the
		/// first glyph's ink end (position plus advance minus right bearing).
		/// </summary>
		internal bool CanFitBefore(int firstIndex, int secondIndex)
		{
			double scale = Layout.PixelScale;

			GlyphInfo glyph = Glyphs[firstIndex];
			double limit = Positions[firstIndex] + (glyph.Advance - glyph.RightBearing) * scale;

			return Positions[secondIndex] + Glyphs[secondIndex].LeftBearing * scale <= limit;
		}

		/// <summary>
		/// True when the gap between the first glyph's end plus extent and the second glyph's end
		/// plus position is at most one unit.
		/// </summary>
		internal bool CanMergeWith(int firstIndex, int secondIndex, double position)
		{
			double firstEnd = Ends[firstIndex] + Glyphs[firstIndex].Extent;
			double secondStart = Ends[secondIndex] + position;

			return secondStart - firstEnd <= 1d;
		}

		#endregion

		#endregion

		#region Internal Fields

		/// <summary>
		/// Supplies PixelScale, the font and its dpiRatio; every measuring method reads it, so it
		/// must be set before any query.
		/// </summary>
		internal ScaledFontMetrics Layout;

		internal bool IsRightToLeft;
		internal bool UsesFallbackFont;
		/// <summary>
		/// Set by ReorderRange once reversal happens; switches indexing to linear search and
		/// GetVisualRange to the whole run.
		/// </summary>
		internal bool IsSingleRun;
		internal bool HasNewLine;
		internal bool NeedsShaping;
		/// <summary>
		/// Set by MarkDeleted; selects the checking paths in ComputePositions and GetLineFlags.
		/// </summary>
		internal bool HasHiddenGlyphs;
		internal short DefaultLevel;
		internal int TextLength;
		internal bool IsReusable;
		internal int GlyphCount;
		internal int Capacity;

		/// <summary>
		/// Source character of each glyph, relative to this run's text origin; sub runs rebase it
		/// with ShiftIndices.
		/// </summary>
		internal int[] CharIndices;
		internal CharClass[] CharClasses;
		internal GlyphInfo[] Glyphs;
		internal bool[] IsDeleted;
		/// <summary>
		/// Relative offset from a glyph to the glyph it rests on; any nonzero value makes width,
		/// hit testing and positions ignore that glyph's advance.
		/// </summary>
		internal int[] Displacements;
		internal bool[] IsClusterStart;
		internal double[] PreOffsets;
		internal double[] YOffsets;
		internal double[] PostOffsets;
		internal double[] ExtraOffsets;
		internal double[] Positions;
		internal double[] YPositions;
		internal double[] Ends;
		internal double[] YEnds;
		internal byte[] VariantIndices;
		/// <summary>
		/// Bit 2 marks glyphs that belong to a cluster and bit 1 separates neighbouring clusters of
		/// the same class.
		/// </summary>
		internal uint[] Flags;
		internal char[] Characters;
		internal short[] BidiLevels;
		internal BreakKind[] BreakKinds;
		internal GlyphAnchorState[] Decorations;

		internal PerThreadPool Owner;
		/// <summary>
		/// Link to the next free instance while this one sits in its pool's list.
		/// </summary>
		internal NGlyphRun NextPooled;

		#endregion

		#region Private Fields

		/// <summary>
		/// Sorted glyph spans used by ApplySpans; m_SpanIndex is the next span still to apply.
		/// </summary>
		private NList<IndexSpan> m_Spans;
		private int m_SpanIndex;

		#endregion

		#region Static Fields

		/// <summary>
		/// The masks are read as bit sets of OptionFlags values by the slicing loops and by Reset.
		/// </summary>
		private const int AllFieldsMask = 16777215;
		private const int LastFieldFlag = 524288;
		private const int KeptFieldsMask = 589479;
		private const int ReusableFieldsMask = 10880;

		private static int s_SearchRadius;
		private static FeatureShaper[] s_Shapers;
		private static NMap<char, char> s_CharReplacements;

		#endregion
	}
}

/*
 * Lays out and draws lines of text from a shaped glyph run, and reads binary font data that maps
 * characters to glyph ids. TextLineLayout shapes the text once, then uses LineBreakEnumerator to
 * cut it into Extent records that the draw methods walk from top to bottom. A layout must be
 * filled by LayoutInRect or LayoutSimple before MeasureSize or any draw call, and Release puts it
 * back on its PerThreadPool's free list. BufferedStreamReader serves byte-order-aware reads over a
 * 4096-byte window of a stream. The cmap subtable classes use it in Read to load their lookup data
 * before GetGlyph or GetGlyphs is called.
 */
using System;
using System.IO;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;
using Nevron.Nov.IO;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
	#region TextLineLayout
	/// <summary>
	/// Holds one Extent per laid-out line. As the code uses them, Width is the first char index,
	/// Height the last, Depth the count of trailing break chars dropped from drawing, Scale the
	/// drawn width, Ratio the line height, and Offset the advance of the text before the line's
	/// first char.
	/// </summary>
	internal class TextLineLayout : NList<Extent>
	{
		public TextLineLayout(PerThreadPool inParent)
		{
			Pool = inParent;
		}
		/// <summary>
		/// Shapes the text, then picks the line-building path. With SingleLine and WordWrap the
		/// text is wrapped at inWidth and only the first line is kept. With SingleLine alone the
		/// whole text becomes one line. Otherwise the text is wrapped at inWidth, or broken only at
		/// mandatory breaks.
		/// </summary>
		internal void LayoutInRect(ScaledFontMetrics inSize, char[] inChars, bool inTrimLeadingSpaces, bool inTrimTrailingSpaces, double inWidth, ref NPaintTextRectSettings inSettings)
		{
			InitGlyphRun(inSize, inChars, inTrimLeadingSpaces, inTrimTrailingSpaces);

			if (inSettings.SingleLine)
			{
				if (inSettings.WrapMode == ENTextWrapMode.WordWrap)
				{
					RasterList(inWidth);
					if (ItemCount > 1)
					{
						// Dropping every line after the first keeps a single-line layout that
						// still respects the wrap width.
						RemoveRange(1, ItemCount - 1);
					}
					return;
				}
				else
				{
					RasterList_SingleLine();
					return;
				}
			}
			if (inSettings.WrapMode == ENTextWrapMode.WordWrap)
			{
				RasterList(inWidth);
				return;
			}

			// double.MaxValue makes LineBreakEnumerator turn off fixed-width wrapping, so lines
			// break only where FindMandatoryBreak reports a break.
			RasterList(double.MaxValue);
		}
		/// <summary>
		/// Draws the lines inside inRect, starting from an origin set by the vertical alignment.
		/// Each line gets its own horizontal shift. In Ellipsis mode a line is cut where it no
		/// longer fits and the ellipsis glyphs are drawn after the cut.
		/// </summary>
		internal void DrawInRect(TextRenderer inCanvas, NRectangle inRect, ref NPaintTextRectSettings inSettings)
		{
			int cnt = ItemCount;
			// XHeight is used as the gap between lines, both here and in MeasureSize, so the
			// vertical centering below matches the drawn result.
			double line_spacing = Formatter.XHeight;

			NPoint org = new NPoint();
			org.X = inRect.X;

			switch (inSettings.VertAlign)
			{
				case ENTextVertAlign.Top:
					org.Y = inRect.Y;
					break;
				case ENTextVertAlign.Center:
					// Example: rect Y 10, height 100, text height 40 gives a top of 10 + 30 = 40.
					org.Y = inRect.Y + (inRect.Height - MeasureSize().Height) / 2;
					break;
				case ENTextVertAlign.Bottom:
					org.Y = inRect.Y + inRect.Height - MeasureSize().Height;
					break;
				default:
					org.Y = inRect.Y;
					break;
			}

			if (inSettings.WrapMode == ENTextWrapMode.Clip)
			{
				inCanvas.ClipToRect(inRect);
			}

			try
			{
				for (int i = 0; i < cnt; i++)
				{
					Extent el = Storage[i];

					// Lines whose end index is below their start index are empty. They draw
					// nothing but still advance the vertical origin.
					if (el.Height >= el.Width)
					{
						NPoint org2 = org;
						double dx;

						switch (inSettings.HorzAlign)
						{
							case ENTextHorzAlign.Left:
								dx = 0;
								break;
							case ENTextHorzAlign.Right:
								// A line wider than the rect gives a negative dx, which makes it
								// skip the ellipsis path below.
								dx = (inRect.Width - el.Scale);
								break;
							case ENTextHorzAlign.Center:
								dx = ((inRect.Width - el.Scale) / 2);
								break;
							default:
								dx = 0;
								break;
						}

						org2.X += dx;

						int nGlyphsToDraw = el.Height - el.Depth; //size drawn

						// The line's start is compared with its end after the trailing break chars
						// are removed. A line that held only a break char draws nothing.
						if (el.Width <= nGlyphsToDraw)
						{
							// For Left alignment dx is always 0, so every line takes this path.
							// For Right or Center only lines no wider than the rect take it.
							if (inSettings.WrapMode == ENTextWrapMode.Ellipsis && dx >= 0)
							{
								int sGlyphIdx;
								double sGlyphPos;

								NGlyphRun runStr = GlyphRun;
								int iChrStartEllip, iChrEndEllip;

								double dWidth;
								// When the run holds a newline, the line's glyphs are pulled out
								// into their own reordered run. Its indices then start at 0, and
								// the available width is just the rect width.
								if (GlyphRun.HasNewLine)
								{
									runStr = runStr.ExtractReordered(el.Width, nGlyphsToDraw);
									iChrStartEllip = 0;
									iChrEndEllip = (runStr.GlyphCount - 1);
									dWidth = inRect.Width;
								}
								else
								{
									// The run's positions count from the start of the whole text,
									// so the origin moves left by the line's Offset. Offset is
									// added to the width limit so the cut is still made at the
									// rect's right edge.
									org2.X -= el.Offset;
									dWidth = el.Offset + inRect.Width;
									runStr.GetVisualRange(el.Width, nGlyphsToDraw, out iChrStartEllip, out iChrEndEllip);
								}

								// Get the char position of ellipsis
								int sChrEllip = runStr.FindBreakPoint(iChrStartEllip, iChrEndEllip, dWidth, out sGlyphIdx, out sGlyphPos);

								// FindBreakPoint reports the cut position in unscaled units.
								// Multiplying by dpiRatio puts it in the same units as the origin.
								sGlyphPos *= Formatter.Font.dpiRatio;

								// Draw the visible part of the text
								inCanvas.DrawGlyphRunRange(org2, new NGlyphRunRange(runStr, false, iChrStartEllip, sGlyphIdx));

								double dxEllip = 0;
								// sChrEllip is the number of ellipsis glyphs that fit. When it is
								// 0, only the visible text is drawn, with no ellipsis.
								if (sChrEllip > 0)
								{
									// Draw ellipsis text
									NGlyphRun runEllip = Formatter.ShapeText(GlyphRun.Owner, ScaledFont.Ellipsis, ViewKind.Value2, true, false);

									NPoint org4 = org2;
									org4.X += sGlyphPos;

									inCanvas.DrawGlyphRun(org4, runEllip, 0, sChrEllip - 1);
									// Lengthens the decoration line past the cut. Example:
									// OverlineThickness 1.5 with 3 ellipsis glyphs adds 1.5 * 3 /
									// 3 = 1.5.
									dxEllip = Formatter.OverlineThickness * sChrEllip / 3;
								}

								// Undoes the Offset shift so the decorations start at the line's
								// visible left edge. Offset is subtracted from their length to
								// match.
								org2.X += el.Offset;
								Formatter.DrawDecorations(
									   inCanvas,
									   org2,
									   sGlyphPos + dxEllip - el.Offset,
										UseKerning,
										IsRightToLeft);
							}
							else
							{
								// A line that is not cut is drawn whole, and its decorations span
								// the full line width Scale.
								DrawSegment(inCanvas, ref el, org2);
								GlyphRun.Layout.DrawDecorations(inCanvas, org2, el.Scale, UseKerning, IsRightToLeft);
							}
						}
					}

					// Every line, drawn or not, moves the origin down by its height plus the
					// XHeight gap.
					org.Y += el.Ratio + line_spacing;
				}
			}
			finally
			{
				// Runs in finally, so BeginPaint follows ClipToRect even if drawing throws.
				if (inSettings.WrapMode == ENTextWrapMode.Clip)
				{
					inCanvas.BeginPaint();
				}
			}
		}
		/// <summary>
		/// Shapes the text without any width limit. The text becomes either one line or lines
		/// broken only at mandatory breaks, for use with DrawAtPoint.
		/// </summary>
		internal void LayoutSimple(ScaledFontMetrics inSize, char[] inChars, bool inTrimLeadingSpaces, bool inTrimTrailingSpaces, bool inSingleLine)
		{
			InitGlyphRun(inSize, inChars, inTrimLeadingSpaces, inTrimTrailingSpaces);

			if (inSingleLine)
			{
				RasterList_SingleLine();
				return;
			}

			RasterList(double.MaxValue);
		}
		/// <summary>
		/// Draws the lines anchored at inPos. Vertical alignment moves the whole block once.
		/// Horizontal alignment is applied to each line by its own width, so Right makes each line
		/// end at inPos.X.
		/// </summary>
		internal void DrawAtPoint(TextRenderer inCanvas, NPoint inPos, ref NPaintTextPointSettings inSettings)
		{
			int cnt = ItemCount;
			double line_spacing = Formatter.XHeight;
			ENTextVertAlign valign = inSettings.VertAlign;
			switch (valign)
			{
				case ENTextVertAlign.Center:
					// Example: total height 40 with Center alignment moves the block's top 20
					// above the anchor.
					inPos.Y = inPos.Y - MeasureSize().Height / 2;
					break;
				case ENTextVertAlign.Bottom:
					inPos.Y = inPos.Y - MeasureSize().Height;
					break;
				case ENTextVertAlign.Top:
				default:
					break;
			}

			for (int i = 0; i < cnt; i++)
			{
				Extent el = Storage[i];

				NPoint org2 = inPos;
				switch (inSettings.HorzAlign)
				{
					case ENTextHorzAlign.Right:
						org2.X -= (el.Scale);
						break;
					case ENTextHorzAlign.Center:
						org2.X -= (el.Scale / 2);
						break;
					default:
					case ENTextHorzAlign.Left:
						break;
				}

				int nGlyphsToDraw = el.Height - el.Depth; //size drawn

				if (el.Width <= nGlyphsToDraw)
				{
					DrawSegment(inCanvas, ref el, org2);
				}

				// Decorations are drawn for every line, including lines whose glyph range is
				// empty.
				Formatter.DrawDecorations(inCanvas, org2, el.Scale, UseKerning, IsRightToLeft);

				inPos.Y += el.Ratio + line_spacing;
			}
		}
		/// <summary>
		/// Width is the widest line. Height adds up the line heights plus one XHeight gap between
		/// each pair of lines. Example: three lines of height 12 with XHeight 5 give 36 + 2 * 5 =
		/// 46.
		/// </summary>
		internal NSize MeasureSize()
		{
			NSize z = new NSize();
			z.Width = MaxLineWidth;
			double dy = 0;

			for (int i = 0; i < ItemCount; i++)
			{
				dy += Storage[i].Ratio;
			}

			z.Height = dy + (ItemCount - 1) * Formatter.XHeight;

			return z;
		}

		private void InitGlyphRun(ScaledFontMetrics inSize, char[] inChars, bool inTrimLeadingSpaces, bool inTrimTrailingSpaces)
		{
			// The two trim flags are kept as IsRightToLeft and UseKerning. The draw methods later
			// pass these on to DrawDecorations.
			IsRightToLeft = inTrimLeadingSpaces;
			UseKerning = inTrimTrailingSpaces;
			Formatter = inSize;
			Text = inChars;

			GlyphRun = Formatter.ShapeText(Pool, inChars, ViewKind.Value1, true, true);

			double width = 0;
			double[] chWidth;

			chWidth = new double[inChars.Length]; // array to store cumulative chars width
			CharAdvances = chWidth; // store ref
			// ComputePositions fills CharAdvances with running totals in unscaled units. Every
			// later width or offset multiplies these values by dpiRatio.
			GlyphRun.ComputePositions(0, ref width, chWidth);
		}
		/// <summary>
		/// Adds one Extent per line that LineBreakEnumerator yields, and tracks the widest line in
		/// MaxLineWidth. The enumerator's end bound is the last char index, CharAdvances.Length -
		/// 1.
		/// </summary>
		private void RasterList(double inWidth)
		{
			SmallKind[] customAppliedChars = LineBreaker.GetBreakTypes(Text);
			LineBreakEnumerator sw = new LineBreakEnumerator(true, inWidth, CharAdvances.Length - 1, Formatter, Text, CharAdvances, customAppliedChars);

			MaxLineWidth = 0;

			int iStartAddress, iEndAddress;

			double dWidth;
			int nExtraChars;

			ScaledFontMetrics zsize = Formatter;
			double mul = zsize.Font.dpiRatio;

			while (sw.TryGetNextLine(out iStartAddress, out iEndAddress, out dWidth, out nExtraChars))
			{
				Extent zz;

				zz.Width = iStartAddress;
				zz.Height = iEndAddress;
				zz.Depth = nExtraChars;

				zz.Scale = dWidth;

				NRange span = GlyphRun.GetScaledVerticalRange(iStartAddress, iEndAddress);
				// A line is never shorter than BaselineOffset + CapHeight, even when its glyphs
				// span less vertically.
				zz.Ratio = Math.Max(span.Begin + span.End, zsize.BaselineOffset + zsize.CapHeight);

				if (iStartAddress > 0)
				{
					// Offset is the running advance just before the line starts. Example: totals
					// 5, 10, 15 with the line starting at index 2 give Offset = 10 * dpiRatio.
					zz.Offset = CharAdvances[iStartAddress - 1] * mul;
				}
				else
				{
					zz.Offset = 0;
				}

				Add(zz);

				MaxLineWidth = NMath.Max(MaxLineWidth, dWidth);
			}
		}
		/// <summary>
		/// Turns the whole text into one Extent with no trimmed chars. The text needs at least one
		/// char, because the last index is read from CharAdvances.
		/// </summary>
		private void RasterList_SingleLine()
		{
			int idxStart = 0; // first char
			int idxEnd = Text.Length - 1; // last char

			Extent zz;

			ScaledFontMetrics zsize = Formatter;
			zz.Width = idxStart;
			zz.Height = idxEnd;

			// The last running total is the width of the whole text.
			zz.Scale = CharAdvances[idxEnd] * zsize.Font.dpiRatio;

			zz.Offset = 0;
			zz.Depth = 0;

			NRange span = GlyphRun.GetScaledVerticalRange(idxStart, idxEnd);
			zz.Ratio = Math.Max(span.Begin + span.End, zsize.BaselineOffset + zsize.CapHeight);

			MaxLineWidth = zz.Scale;

			Add(zz);
		}
		/// <summary>
		/// Draws one line's glyphs. A run with a newline is reordered and drawn whole from index 0.
		/// Otherwise the full run is drawn over the line's index range, with the origin shifted
		/// left by Offset to undo the run's absolute positions.
		/// </summary>
		private void DrawSegment(TextRenderer inCanvas, ref Extent inWidth, NPoint inOrg)
		{
			int srcGlyphCount = inWidth.Height - inWidth.Depth;

			NGlyphRun zGlyphRun = GlyphRun;

			if (zGlyphRun.HasNewLine)
			{
				zGlyphRun = zGlyphRun.ExtractReordered(inWidth.Width, srcGlyphCount);

				inCanvas.DrawGlyphRunRange(inOrg,
								new NGlyphRunRange(zGlyphRun, false, 0, zGlyphRun.GlyphCount - 1));
				return;
			}

			inOrg.X -= inWidth.Offset;

			inCanvas.DrawGlyphRunRange(inOrg,
						new NGlyphRunRange(zGlyphRun, true, inWidth.Width, srcGlyphCount));
		}
		/// <summary>
		/// Empties the layout and pushes it onto the front of the pool's singly linked free list
		/// through NextPooled. The caller must not use the layout afterwards.
		/// </summary>
		internal void Release()
		{
			ItemCount = 0;
			GlyphRun.Reset();
			NextPooled = Pool.BufferPool;
			Pool.BufferPool = this;
		}
		internal ScaledFontMetrics Formatter;
		internal bool IsRightToLeft;
		internal bool UseKerning;
		internal char[] Text;
		/// <summary>
		/// Running totals of character advances, one per char of Text. RasterList and the
		/// enumerator index these by char position.
		/// </summary>
		internal double[] CharAdvances;
		internal NGlyphRun GlyphRun;
		internal double MaxLineWidth;

		/// <summary>
		/// Link to the next free layout while this one sits in Pool.BufferPool.
		/// </summary>
		internal TextLineLayout NextPooled;
		internal PerThreadPool Pool;
	}
	#endregion

	#region internal class
	/// <summary>
	/// The private constructor means the only instances are the four static fields. They are told
	/// apart by reference, since each has Flag set to false.
	/// </summary>
	internal sealed class TextStyleSet
	{
		internal enum StyleMode
		{
			None, First, Second
		}

		private TextStyleSet(bool inUsed)
		{
			Flag = inUsed;
		}

		internal readonly bool Flag;

		internal static readonly TextStyleSet Normal = new TextStyleSet(false);
		internal static readonly TextStyleSet Emphasis = new TextStyleSet(false);
		internal static readonly TextStyleSet Strong = new TextStyleSet(false);
		internal static readonly TextStyleSet Accent = new TextStyleSet(false);

		internal static readonly StyleMode DefaultMode = StyleMode.None;
	}
	/// <summary>
	/// Reads fixed-size values from a stream through a 4096-byte buffer. Position is the read index
	/// in the buffer, and BufferLength is the count of valid bytes in it. Each reader first checks
	/// that the value fits in the buffer and refills through UpdateAbsent when it does not.
	/// </summary>
	internal class BufferedStreamReader
	{
		internal readonly Stream Source;

		private byte[] buffer;
		internal int Position;
		internal int BufferLength;

		internal const int BufferSize = 4096;

		internal BufferedStreamReader(Stream inStream)
		{
			Source = inStream;
			buffer = new byte[BufferSize];
		}

		internal long Offset
		{
			get
			{
				// The stream sits just past the buffered bytes, so the logical offset is the
				// stream position, minus the buffered length, plus the read index.
				return Source.Position - BufferLength + Position;
			}
			set
			{
				Source.Position = value;
				// Seeking drops the current buffer and fills a new one from the target offset.
				BufferLength = Source.Read(buffer, 0, BufferSize);
				Position = 0;
			}
		}

		internal long Length
		{
			get
			{
				return Source.Length;
			}
		}

		internal bool ReadBoolean()
		{
			int newpos = Position + 1;

			// newpos > BufferLength means some of the value's bytes are not buffered yet.
			// UpdateAbsent keeps the unread bytes, refills, and rewrites newpos for the new
			// buffer.
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 1);
			}

			bool value = buffer[Position] != 0;
			Position = newpos;
			return value;
		}

		internal byte ReadByte()
		{
			int newpos = Position + 1;

			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 1);
			}

			byte value = (buffer[Position]);
			Position = newpos;
			return value;
		}

		internal sbyte ReadSByte()
		{
			int newpos = Position + 1;

			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 1);
			}

			sbyte value = (sbyte)(buffer[Position]);
			Position = newpos;
			return value;
		}

		internal short ReadInt16LE()
		{
			int newpos = Position + 2;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 2);
			}

			int p = Position;
			// Bytes are combined as an int and then cut to short, so the top byte's high bit
			// becomes the sign. Example: FF FF reads as -1.
			short z = (short)
				(
					(buffer[p]) |
					((buffer[p + 1]) << 8)
				);

			Position = newpos;
			return z;
		}

		internal short ReadInt16BE()
		{
			int newpos = Position + 2;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 2);
			}

			int p = Position;
			short z = (short)
				(
					((buffer[p]) << 8) |
					(buffer[p + 1])
				);

			Position = newpos;
			return z;
		}

		internal ushort ReadUInt16LE()
		{
			int newpos = Position + 2;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 2);
			}

			int p = Position;
			ushort z = (ushort)
				(
					(buffer[p]) |
					((buffer[p + 1]) << 8)
				);

			Position = newpos;
			return z;
		}

		internal ushort ReadUInt16BE()
		{
			int newpos = Position + 2;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 2);
			}

			int p = Position;
			ushort z = (ushort)
				(
					((buffer[p]) << 8) |
					(buffer[p + 1])
				);

			Position = newpos;
			return z;
		}

		internal int ReadInt32LE()
		{
			int newpos = Position + 4;

			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;
			// The fourth byte is shifted into the sign bit of the int, so values with that bit set
			// come out negative.
			int z =
				(buffer[p]) |
				((buffer[p + 1]) << 8) |
				((buffer[p + 2]) << 16) |
				((buffer[p + 3]) << 24);

			Position = newpos;
			return z;
		}

		internal int ReadInt32BE()
		{
			int newpos = Position + 4;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;
			int z =
				((buffer[p]) << 24) |
				((buffer[p + 1]) << 16) |
				((buffer[p + 2]) << 8) |
				(buffer[p + 3]);

			Position = newpos;
			return z;
		}

		internal uint ReadUInt32LE()
		{
			int newpos = Position + 4;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;
			uint z =
				(buffer[p]) |
				((uint)(buffer[p + 1]) << 8) |
				((uint)(buffer[p + 2]) << 16) |
				((uint)(buffer[p + 3]) << 24);

			Position = newpos;
			return z;
		}

		internal uint ReadUInt32BE()
		{
			int newpos = Position + 4;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;
			uint z =
				((uint)(buffer[p]) << 24) |
				((uint)(buffer[p + 1]) << 16) |
				((uint)(buffer[p + 2]) << 8) |
				(buffer[p + 3]);

			Position = newpos;
			return z;
		}

		internal long ReadInt64LE()
		{
			int newpos = Position + 8;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;
			uint low =
				(buffer[p]) |
				((uint)(buffer[p + 1]) << 8) |
				((uint)(buffer[p + 2]) << 16) |
				((uint)(buffer[p + 3]) << 24);

			uint high =
				(buffer[p + 4]) |
				((uint)(buffer[p + 5]) << 8) |
				((uint)(buffer[p + 6]) << 16) |
				((uint)(buffer[p + 7]) << 24);

			// The low half is a uint, so widening it to long does not sign-extend, and the high
			// bits stay just as the upper four bytes set them.
			long z = ((long)high << 32) | low;
			Position = newpos;
			return z;
		}

		internal long ReadInt64BE()
		{
			int newpos = Position + 8;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;
			uint high =
				((uint)(buffer[p]) << 24) |
				((uint)(buffer[p + 1]) << 16) |
				((uint)(buffer[p + 2]) << 8) |
				(buffer[p + 3]);

			uint low =
				((uint)(buffer[p + 4]) << 24) |
				((uint)(buffer[p + 5]) << 16) |
				((uint)(buffer[p + 6]) << 8) |
				(buffer[p + 7]);

			long z = ((long)high << 32) | low;
			Position = newpos;
			return z;
		}

		internal ulong ReadUInt64LE()
		{
			int newpos = Position + 8;

			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;
			uint low =
						buffer[p] |
						((uint)buffer[p + 1] << 8) |
						((uint)buffer[p + 2] << 16) |
						((uint)buffer[p + 3] << 24);

			uint high =
						buffer[p + 4] |
						((uint)buffer[p + 5] << 8) |
						((uint)buffer[p + 6] << 16) |
						((uint)buffer[p + 7] << 24);

			ulong z = ((ulong)high << 32) | low;
			Position = newpos;
			return z;
		}

		internal ulong ReadUInt64BE()
		{
			int newpos = Position + 8;

			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;
			uint high =
				((uint)buffer[p] << 24) |
				((uint)buffer[p + 1] << 16) |
				((uint)buffer[p + 2] << 8) |
				buffer[p + 3];

			uint low =
				((uint)buffer[p + 4] << 24) |
				((uint)buffer[p + 5] << 16) |
				((uint)buffer[p + 6] << 8) |
				buffer[p + 7];

			ulong z = ((ulong)high << 32) | low;
			Position = newpos;
			return z;
		}

		internal float ReadSingleLE()
		{
			int newpos = Position + 4;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;

			// The assembled 32-bit pattern is reinterpreted as a float through the union, not
			// converted numerically.
			NSingleIntUnion tmp = new NSingleIntUnion() { Int = buffer[p] | (buffer[p + 1] << 8) | (buffer[p + 2] << 16) | (buffer[p + 3] << 24) };

			Position = newpos;
			return tmp.Single;
		}

		internal float ReadSingleBE()
		{
			int newpos = Position + 4;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 4);
			}

			int p = Position;

			NSingleIntUnion tmp = new NSingleIntUnion() { Int = (buffer[p] << 24 | buffer[p + 1] << 16 | buffer[p + 2] << 8 | buffer[p + 3]) };

			Position = newpos;
			return tmp.Single;
		}

		internal double ReadDoubleLE()
		{
			int newpos = Position + 8;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;

			uint ul = buffer[p] | (uint)buffer[p + 1] << 8 | (uint)buffer[p + 2] << 16 | (uint)buffer[p + 3] << 24;
			uint uh = buffer[p + 4] | (uint)buffer[p + 5] << 8 | (uint)buffer[p + 6] << 16 | (uint)buffer[p + 7] << 24;
			NDoubleLongUnion tmp = new NDoubleLongUnion() { Long = (long)uh << 32 | ul };

			Position = newpos;
			return tmp.Double;
		}

		internal double ReadDoubleBE()
		{
			int newpos = Position + 8;
			if (newpos > BufferLength)
			{
				UpdateAbsent(ref newpos, 8);
			}

			int p = Position;

			uint uh = (uint)buffer[p] << 24 | (uint)buffer[p + 1] << 16 | (uint)buffer[p + 2] << 8 | buffer[p + 3];
			uint ul = (uint)buffer[p + 4] << 24 | (uint)buffer[p + 5] << 16 | (uint)buffer[p + 6] << 8 | buffer[p + 7];
			NDoubleLongUnion tmp = new NDoubleLongUnion() { Long = (long)uh << 32 | ul };

			Position = newpos;
			return tmp.Double;
		}

		/// <summary>
		/// Copies whatever the buffer already holds. If more is needed, the rest is read straight
		/// from the stream and the buffer is emptied, so the next read refills from the stream's
		/// new position.
		/// </summary>
		internal byte[] ReadBytes(int count)
		{
			byte[] result = new byte[count];

			int min = System.Math.Min(count, BufferLength - Position);
			Array.Copy(buffer, Position, result, 0, min);

			if (min == count)
			{
				Position += count;
			}
			else
			{
				Source.Read(result, min, count - min);

				Position = 0;
				BufferLength = 0;
			}

			return result;
		}

		/// <summary>
		/// Skipping within the buffer only moves Position. Skipping past its end moves the stream
		/// forward by the overshoot and empties the buffer. Example: length 4096, position 4000,
		/// skip 200 moves the stream forward 104.
		/// </summary>
		internal void Skip(int count)
		{
			Position += count;

			if (Position > BufferLength)
			{
				Source.Position += Position - BufferLength;
				Position = 0;
				BufferLength = 0;
			}
		}

		/// <summary>
		/// remaining equals BufferLength - Position, the unread bytes. They are moved to the front
		/// and the rest of the buffer is filled from the stream. Example: length 4096, position
		/// 4094, size 4 keeps 2 bytes, reads up to 4094 more, and sets newPos to 4.
		/// </summary>
		private void UpdateAbsent(ref int newPos, int size)
		{
			int remaining = BufferLength - newPos + size;

			for (int i = 0; i < remaining; i++)
				buffer[i] = buffer[BufferLength - remaining + i];

			BufferLength = remaining + Source.Read(buffer, remaining, BufferSize - remaining);

			Position = 0;
			newPos = size;
		}
	}
	/// <summary>
	/// Each method returns its first argument unchanged and never reads the second.
	/// </summary>
	internal static class StringIdentity
	{
		internal static string Translate(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}

		internal static string Resolve(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}

		internal static string Normalize(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}

		internal static string Canonicalize(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}

		internal static string Decorate(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}

		internal static string Unwrap(string inStr1, string inStr2 = null)
		{
			return inStr1;
		}
	}
	/// <summary>
	/// Splits a char array into word ranges. A char whose class is one of the four listed SlotIndex
	/// values ends a range and is left out of it. Being a struct, each copy keeps its own cursor.
	/// </summary>
	internal struct WordRangeEnumerator
	{
		public WordRangeEnumerator(char[] inChars)
		{
			charsToBreak = inChars;
			curPos = 0;
		}

		internal bool TryReadWordRange(out NRangeI outStr)
		{
			int len = charsToBreak.Length;

			if (curPos >= len)
			{
				outStr = NRangeI.Zero;
				return false;
			}

			// The table is indexed directly by char code, one SlotIndex per code.
			SlotIndex[] arrCharbreak = WordBreakData.nym.bmn;

			for (int i = curPos; i < len; ++i)
			{
				SlotIndex lbr = arrCharbreak[charsToBreak[i]];
				if (lbr == SlotIndex.Value30 || lbr == SlotIndex.Value32 ||
					lbr == SlotIndex.Value31 || lbr == SlotIndex.Value33)
				{
					outStr.Begin = curPos;
					// Back-to-back break chars yield a range with End = Begin - 1, which is empty.
					// Example: "ab  c" yields [0,1], then [3,2], then [4,4].
					outStr.End = i - 1;
					curPos = i + 1;
					return true;
				}
			}

			// The text after the last break char becomes the final range. The next call returns
			// false.
			outStr.Begin = curPos;
			outStr.End = len - 1;
			curPos = len;
			return true;
		}

		private int curPos;
		private char[] charsToBreak;
	}
	/// <summary>
	/// Yields one line at a time as inclusive char ranges. Widths are compared in the unscaled
	/// units of the running-total array and returned scaled by dpiRatio.
	/// </summary>
	internal struct LineBreakEnumerator
	{
		public LineBreakEnumerator(bool wrap, double inWidth, int inCharCount, ScaledFontMetrics inSize, char[] inChars, double[] inChWidths, SmallKind[] inApplyCustomChar)
		{
			isWrap = wrap;
			startAddress = 0;
			endAddress = inCharCount;

			size = inSize;
			chars = inChars;
			chWidths = inChWidths;
			appliedChar = inApplyCustomChar;

			// double.MaxValue turns off fixed-width wrapping. Any other width is converted into
			// the unscaled units of chWidths.
			if (inWidth == double.MaxValue)
			{
				fixWidth = false;
				maxWidth = double.MaxValue;
			}
			else
			{
				fixWidth = true;
				maxWidth = inWidth * inSize.Font.inverseDpiRatio;
			}
		}

		/// <summary>
		/// Returns the next line's start, end, scaled width and the count of trailing chars
		/// dropped. It returns false once the breaking helper reports -1, and in non-wrap mode on
		/// any call after the first.
		/// </summary>
		internal bool TryGetNextLine(out int outStartAddress, out int outEndAddress, out double outWidthSoFar, out int outAdditionalCharsDeleted)
		{
			outAdditionalCharsDeleted = 0;
			outStartAddress = startAddress;
			int endByWidth;

			if (isWrap)
			{
				if (fixWidth)
				{
					endByWidth = LineBreakMeasurer.FindBreakBefore(maxWidth, outStartAddress, endAddress, chWidths, appliedChar, out outWidthSoFar);
				}
				else
				{
					endByWidth = LineBreakMeasurer.FindMandatoryBreak(outStartAddress, endAddress, chWidths, appliedChar, out outWidthSoFar);
				}
			}
			else
			{
				if (startAddress != 0)
				{
					outWidthSoFar = 0;
					outEndAddress = -1;
					return false;
				}

				// With wrapping off, the single line covers every char, and its width is the last
				// running total.
				if (chWidths.Length != 0)
					outWidthSoFar = chWidths[chWidths.Length - 1];
				else
					outWidthSoFar = 0;

				endByWidth = chWidths.Length - 1;
			}

			if (endByWidth == -1)
			{
				outEndAddress = endByWidth;
				outWidthSoFar *= size.Font.dpiRatio;
				return false;
			}

			SlotIndex kr = WordBreakData.nym.bmn[chars[endByWidth]];

			if (kr == SlotIndex.Value30 || kr == SlotIndex.Value32 ||
                kr == SlotIndex.Value31 || kr == SlotIndex.Value33)
			{
				// A trailing break char is removed from the width using the difference of two
				// running totals. Example: totals 4, 9, 12 with a break at index 2 subtract 12 - 9
				// = 3.
				outWidthSoFar -= (chWidths[endByWidth] - (endByWidth <= 0 ? 0 : chWidths[endByWidth - 1]));
				outAdditionalCharsDeleted = 1;
				// A CR LF or LF CR pair is consumed as one break. The end moves onto the second
				// char and two chars count as dropped. Only the first char's width was subtracted.
				if (endByWidth < endAddress)
				{
					char ch1 = chars[endByWidth];
					char ch2 = chars[endByWidth + 1];

					if (((ch1 == '\r') && (ch2 == '\n')))
					{
						outAdditionalCharsDeleted = 2;
						endByWidth = endByWidth + 1;
					}
					else  if (((ch1 == '\n') && (ch2 == '\r')))
					{
						outAdditionalCharsDeleted = 2;
						endByWidth = endByWidth + 1;
					}
				}
			}

			// The next line starts right after this one, including any break chars it consumed.
			startAddress = endByWidth + 1;	//move forward
			outEndAddress = endByWidth;

			outWidthSoFar *= size.Font.dpiRatio;
			return true;
		}

		private bool isWrap;
		private bool fixWidth;

		private double maxWidth;
		private int startAddress;
		private int endAddress;

		private ScaledFontMetrics size;
		private char[] chars;
		private double[] chWidths;
		private SmallKind[] appliedChar;
	}
	/// <summary>
	/// Maps one unbroken span of char codes, starting at First, to glyph ids through a flat array.
	/// Chars outside the span map to glyph 0.
	/// </summary>
	internal class TrimmedCmapSubtable : CmapSubtable
	{
		public TrimmedCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override ushort GetGlyph(char inChar)
		{
			if (inChar < First || inChar > Last)
			{
				return 0;
			}

			return glyphGids[inChar - First];
		}

		public override void GetGlyphs(char[] inText, ushort[] outGids, NRangeI inRange, int outStartIndex)
		{
			uint first = First;
			uint last = Last;
			int rangeEnd = inRange.End;
			ushort[] temp_GlyphGids = glyphGids;

			int i = inRange.Begin;
			while (i <= rangeEnd)
			{
				char inChar = inText[i];

				if (inChar < first || inChar > last)
				{
					outGids[outStartIndex] = 0;
				}
				else
				{
					outGids[outStartIndex] = temp_GlyphGids[inChar - first];
				}

				i++;
				outStartIndex++;
			}
		}

		public override void Read()
		{
			BufferedStreamReader rdr = CreateReader();

			ushort format = (ushort)rdr.ReadUInt32BE();
			uint length = rdr.ReadUInt32BE();
			uint language = rdr.ReadUInt32BE();
			First = rdr.ReadUInt32BE();
			uint count = rdr.ReadUInt32BE();
			// Checks that count two-byte ids fit in the rest of the stream before the array is
			// allocated.
			if ((long)count * 2 > rdr.Length - rdr.Offset)
			{
				throw new InvalidDataException();
			}
			// Example: First 0x20 with count 95 gives Last 0x7E.
			Last = First + count - 1;
			ushort[] gids = new ushort[count];
			glyphGids = gids;
			for (uint i = 0; i < count; ++i)
				gids[i] = rdr.ReadUInt16BE();
		}

		private uint First;
		private uint Last;
		private ushort[] glyphGids;
	}
	/// <summary>
	/// Maps chars by segment: glyph = char - segment start + segment value. The last segment
	/// matched is kept in CurrentSegment, so runs of chars in the same segment skip the search.
	/// </summary>
	internal class DeltaSegmentCmapSubtable : SegmentedCmapSubtable
	{
		public DeltaSegmentCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override ushort GetGlyph(char inChar)
		{
			int size;

			size = Segments.Length;
			CmapSegment seg = CurrentSegment;

			if (inChar < seg.vhc || inChar > seg.whc)
			{
				bool found = FindSegment(inChar, ref seg);

				if (!found)
				{
					return 0;
				}

				CurrentSegment = seg;
			}

			// Example: a segment 0x41 to 0x5A with value 36 maps 'C' (0x43) to 0x43 - 0x41 + 36 =
			// 38.
			return (ushort)(inChar - CurrentSegment.vhc + CurrentSegment.xhc);
		}

		public override void GetGlyphs(char[] inText, ushort[] outGids, NRangeI inRange, int outStartIndex)
		{
			int size = Segments.Length;
			CmapSegment seg = CurrentSegment;

			// The local seg carries the matched segment from one char to the next and is stored
			// back once the loop ends.
			for (int i = inRange.End, j = inRange.Begin; j <= i; ++j, ++outStartIndex)
			{
				char inChar = inText[j];

				if (inChar < seg.vhc || inChar > seg.whc)
				{
					bool found = FindSegment(inChar, ref seg);

					if (!found)
					{
						outGids[outStartIndex] = 0;
						continue;
					}
				}

				outGids[outStartIndex] = (ushort)(inText[j] - seg.vhc + seg.xhc);
			}

			CurrentSegment = seg;
		}
	}
	/// <summary>
	/// Maps every char inside a segment to that segment's one value, with the same segment cache
	/// and search as the delta form.
	/// </summary>
	internal class ConstantSegmentCmapSubtable : SegmentedCmapSubtable
	{
		public ConstantSegmentCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override ushort GetGlyph(char inChar)
		{
			int size;

			size = Segments.Length;
			CmapSegment seg = CurrentSegment;

			if (inChar < seg.vhc || inChar > seg.whc)
			{
				bool found = FindSegment(inChar, ref seg);

				if (!found)
				{
					return 0;
				}

				CurrentSegment = seg;
			}

			return (ushort)CurrentSegment.xhc;
		}

		public override void GetGlyphs(char[] inText, ushort[] outGids, NRangeI inRange, int outStartIndex)
		{
			int size= Segments.Length;
			CmapSegment seg = CurrentSegment;

			for (int i = inRange.End, j = inRange.Begin; j <= i; ++j, ++outStartIndex)
			{
				char inChar = inText[j];

				if (inChar < seg.vhc || inChar > seg.whc)
				{
					bool found = FindSegment(inChar, ref seg);

					if (!found)
					{
						outGids[outStartIndex] = 0;
						continue;
					}
				}

				outGids[outStartIndex] = (ushort)seg.xhc;
			}

			CurrentSegment = seg;
		}
	}
	/// <summary>
	/// Same flat-array lookup as TrimmedCmapSubtable, but every header field and the count are
	/// 16-bit, and the count is not checked against the stream length.
	/// </summary>
	internal class CompactCmapSubtable : CmapSubtable
	{
		public CompactCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override ushort GetGlyph(char inChars)
		{
			if (inChars < First || inChars > Last)
			{
				return 0;
			}

			return glyphGids[inChars - First];
		}

		public override void GetGlyphs(char[] inText, ushort[] outGids, NRangeI inRange, int outStartIndex)
		{
			uint first = First;
			uint last = Last;
			int rangeEnd = inRange.End;
			ushort[] temp_GlyphGids = glyphGids;

			int i = inRange.Begin;
			while (i <= rangeEnd)
			{
				char inChar = inText[i];

				if (inChar < first || inChar > last)
				{
					outGids[outStartIndex] = 0;
				}
				else
				{
					outGids[outStartIndex] = temp_GlyphGids[inChar - first];
				}

				i++;
				outStartIndex++;
			}
		}

		public override void Read()
		{
			BufferedStreamReader rdr = CreateReader();

			Format = rdr.ReadUInt16BE();
			Length = rdr.ReadUInt16BE();
			Language = rdr.ReadUInt16BE();
			First = rdr.ReadUInt16BE();

			ushort count = rdr.ReadUInt16BE();
			// The 16-bit sum wraps, and the cast keeps Last in the ushort range.
			Last = (ushort)(First + count - 1);

			ushort[] gids = new ushort[count];
			glyphGids = gids;
			for (ushort i = 0; i < count; ++i)
			{
				gids[i] = rdr.ReadUInt16BE();
			}
		}

		private ushort First;
		private ushort Last;
		private ushort[] glyphGids;
	}
	/// <summary>
	/// Read loads a fixed byte table and a list of ranges. The two lookup methods shown do not use
	/// them.
	/// </summary>
	internal class ByteMapCmapSubtable : CmapSubtable
	{
		public ByteMapCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override ushort GetGlyph(char inChar)
		{
			return 0;
		}

		public override void GetGlyphs(char[] inText, ushort[] outGids, NRangeI inRange, int outStartIndex)
		{
		}

		public override void Read()
		{
			BufferedStreamReader rdr = CreateReader();

			Format = (ushort)rdr.ReadUInt32BE();
			Length = rdr.ReadUInt32BE();
			Language = rdr.ReadUInt32BE();

			byte_table = new byte[65536];
			for (int j = 0; j < 65536; j++)
				byte_table[j] = rdr.ReadByte();

			numRanges = rdr.ReadUInt32BE();
			// Each range is three 32-bit fields, 12 bytes. The count is checked against the bytes
			// left before the array is allocated.
			if ((long)numRanges * 12 > rdr.Length - rdr.Offset)
			{
				throw new InvalidDataException();
			}
			ranges = new CmapSegment[numRanges];
			for (int i = 0; i < numRanges; ++i)
			{
				CmapSegment r;
				r.vhc = rdr.ReadUInt32BE();
				r.whc = rdr.ReadUInt32BE();
				r.xhc = rdr.ReadUInt32BE();
				ranges[i] = r;
			}
		}

		private byte[] byte_table;
		private uint numRanges;
		private CmapSegment[] ranges;
	}
	/// <summary>
	/// Base for the segment-based subtables. Read loads the sorted segment list, and FindSegment
	/// finds a char's segment by binary search.
	/// </summary>
	internal abstract class SegmentedCmapSubtable : CmapSubtable
	{
		public SegmentedCmapSubtable(FontTable inMap, uint inId)
			: base(inMap, inId)
		{ }

		public override void Read()
		{
			BufferedStreamReader rdr = CreateReader();
			Format = (ushort)rdr.ReadUInt32BE();
			Length = rdr.ReadUInt32BE();
			Language = rdr.ReadUInt32BE();

			uint numRanges = rdr.ReadUInt32BE();
			// Prevents a huge declared range count from allocating more segments than the stream
			// could hold.
			if ((long)numRanges * 12 > rdr.Length - rdr.Offset)
			{
				throw new InvalidDataException();
			}
			Segments = new CmapSegment[numRanges];
			for (int i = 0; i < numRanges; ++i)
			{
				CmapSegment r;
				r.vhc = rdr.ReadUInt32BE();
				r.whc = rdr.ReadUInt32BE();
				r.xhc = rdr.ReadUInt32BE();
				Segments[i] = r;
			}

			// Seeds the cache with the first segment so the subclasses' range check has a real
			// segment to test against.
			if (numRanges > 0)
			{
				CurrentSegment = Segments[0];
			}
		}

		/// <summary>
		/// Binary search that needs segments sorted by start with no overlap. It leaves the last
		/// probed segment in inRange even when it fails. Example: segments 0x20-0x7E, 0xA0-0xFF,
		/// 0x400-0x4FF find 0xE9 at the middle probe.
		/// </summary>
		protected bool FindSegment(char inChar, ref CmapSegment inRange)
		{
			CmapSegment[] theRanges = Segments;
			int numRanges = theRanges.Length;
			if (numRanges == 0)
			{
				return false;
			}

			int startX = 0;
			int endX = numRanges - 1;

			while (startX < endX)
			{
				int midX = (startX + endX) / 2;
				inRange = theRanges[midX];

				if (inChar >= inRange.vhc)
				{
					if (inChar <= inRange.whc)
					{
						return true;
					}

					startX = midX + 1;
				}
				else
				{
					endX = midX;
				}
			}

			// The loop stops once it has narrowed to one candidate, and the final range check
			// decides the result.
			inRange = theRanges[startX];

			if (inChar >= inRange.vhc && inChar <= inRange.whc)
			{
				return true;
			}

			return false;
		}
		protected CmapSegment[] Segments;
		/// <summary>
		/// Cache of the most recently matched segment, shared by GetGlyph and GetGlyphs across
		/// calls.
		/// </summary>
		protected CmapSegment CurrentSegment;
	}
	#endregion
}

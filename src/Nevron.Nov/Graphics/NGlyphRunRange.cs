/*
 * Marks an inclusive span of a glyph run by both character and glyph indices, deriving whichever
 * pair the caller left out from the run itself, and measures or slices that span. useCharIndices
 * decides which pair the measuring methods pass to the run. The scaled bounds are computed once
 * and then served from a cache guarded by a flag bit.
 */
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Graphics
{
  /// <summary>
  /// Represents a range within a <see cref="NGlyphRun"/> instance.
  /// </summary>
  public class NGlyphRunRange
  {
    #region Constants
    /// <summary>
    /// Bit in cacheFlags that is set once cachedBounds holds a computed value.
    /// </summary>
    internal const int BoundsCachedFlag = 1 << 0;
    #endregion
    #region Internal Fields
    internal NGlyphRun glyphRun;
    internal bool useCharIndices;
    internal int beginCharIndex;
    internal int endCharIndex;
    internal int beginGlyphIndex;
    internal int endGlyphIndex;
    /// <summary>
    /// Nothing in this class clears a bit, so the cached bounds are not refreshed if the index
    /// fields are changed afterwards.
    /// </summary>
    internal int cacheFlags;
    internal NRectangle cachedBounds;
    internal NRectangleI cachedPixelBounds;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor that creates a new instance from the specified glyph run and range parameters.
    /// </summary>
    /// <param name="glyphRun"></param>
    /// <param name="charIndices"></param>
    /// <param name="beginIndex"></param>
    /// <param name="endIndex" ></param>
    public NGlyphRunRange(NGlyphRun glyphRun, bool charIndices, int beginIndex, int endIndex)
    {
      this.glyphRun = glyphRun;
      this.useCharIndices = charIndices;
      // The given pair is kept as passed and the run maps it to the other kind, so both pairs are
      // filled whichever kind the caller gave.
      if (charIndices)
      {
        this.beginCharIndex = beginIndex;
        this.endCharIndex = endIndex;
        this.glyphRun.GetVisualRange(beginIndex, endIndex, out this.beginGlyphIndex, out this.endGlyphIndex);
      }
      else
      {
        this.beginGlyphIndex = beginIndex;
        this.endGlyphIndex = endIndex;
        this.glyphRun.GetCharBounds(beginIndex, endIndex, out this.beginCharIndex, out this.endCharIndex);
      }
    }

    /// <summary>
    /// Constructor that creates a new instance from the specified glyph run and range parameters.
    /// </summary>
    /// <param name="glyphRun"></param>
    /// <param name="charIndices"></param>
    /// <param name="beginCharIndex"></param>
    /// <param name="endCharIndex" ></param>
    /// <param name="beginGlyphIndex"></param>
    /// <param name="endGlyphIndex"></param>
    public NGlyphRunRange(NGlyphRun glyphRun, bool charIndices, int beginCharIndex, int endCharIndex, int beginGlyphIndex, int endGlyphIndex)
    {
      this.glyphRun = glyphRun;
      this.useCharIndices = charIndices;
      this.beginCharIndex = beginCharIndex;
      this.endCharIndex = endCharIndex;
      this.beginGlyphIndex = beginGlyphIndex;
      this.endGlyphIndex = endGlyphIndex;
    }
    #endregion

    #region Methods
    internal bool IsValid()
    {
      // Begin equal to end is valid and names a single item, because both pairs are inclusive.
      return (beginCharIndex <= endCharIndex) && (beginGlyphIndex <= endGlyphIndex);
    }

    internal string GetText()
    {
      // Ends are inclusive: characters 3 to 5 give a length of 3, and an end before the begin
      // gives an empty string.
      int length = endCharIndex - beginCharIndex + 1;
      if (length <= 0)
      {
        return string.Empty;
      }
      return this.glyphRun.Text.Substring(beginCharIndex, length);
    }

    internal NRectangle GetBounds()
    {
      if ((cacheFlags & BoundsCachedFlag) == 0)
      {
        NRange2D range = this.GetBoundsRange();
        this.cachedBounds = range.ToNRectangle();
        cacheFlags |= BoundsCachedFlag;
      }
      return this.cachedBounds;
    }

    internal NRectangle GetFlippedBounds()
    {
      NRectangle rectangle = this.GetBounds();
      // Mirrors the box about the layout baseline: with BaselineOffset 10 and a box Bottom of 7,
      // the new Y is 3, while width and height are kept.
      rectangle.Y = this.glyphRun.Layout.BaselineOffset - rectangle.Bottom;
      return rectangle;
    }
    internal NSizeI GetSize()
    {
      NRange2D range = this.GetOutlineRange();
      // Uses the unscaled outline range and truncates toward zero, so a range 10.9 wide gives a
      // width of 10.
      int width = (int)(range.XMax - range.XMin);
      int height = (int)(range.YMax - range.YMin);
      return new NSizeI(width, height);
    }
    
    internal NGlyphRunRange Clip(PerThreadPool pool, double x)
    {
      int beginOf = beginCharIndex;
      int endOf = endCharIndex;
      // ExtractLine builds a new run from this run's characters and x; the updated character
      // bounds are not kept, and the result spans every glyph of that run, with int.MaxValue as an
      // open character end.
      NGlyphRun run = this.glyphRun.ExtractLine(pool, x, ref beginOf, ref endOf);
      return new NGlyphRunRange(run, false, 0, int.MaxValue, 0, run.GlyphCount - 1);
    }
    
    internal NRange2D GetLayoutRange()
    {
      // Layout ranges use the advance (logical) boxes and bounds ranges use the outline boxes;
      // both are then scaled by the run.
      return this.glyphRun.ScaleRange2D(this.GetAdvanceRange());
    }

    internal NRange2D GetBoundsRange()
    {
      return this.glyphRun.ScaleRange2D(this.GetOutlineRange());
    }
    
    internal NRange2D GetOutlineRange()
    {
      if (useCharIndices)
      {
        return this.glyphRun.GetRangeBoxFromChars(beginCharIndex, endCharIndex);
      }
      return this.glyphRun.GetRangeBox(beginGlyphIndex, endGlyphIndex);
    }
    
    internal NRange2D GetAdvanceRange()
    {
      if (useCharIndices)
      {
        return this.glyphRun.GetLogicalBoxFromChars(beginCharIndex, endCharIndex);
      }
      return this.glyphRun.GetLogicalBox(beginGlyphIndex, endGlyphIndex);
    }
    #endregion
  }
}

/*
 * Places and paints the glyphs of one range of a glyph run. TryComputeLayout measures the range,
 * snaps the drawing location to whole device pixels, and stores the scale and pixel origin.
 * DrawGlyphs then uses those values to place each visible glyph bitmap and passes it to the
 * renderer's paint handler. TryComputeLayout has to succeed before DrawGlyphs, because the
 * constructor leaves the origin at zero and the scale at 1. Both methods read and write this
 * struct's own fields, so they must be called on the same variable, not on copies.
 */
using System;
using Nevron.Nov.Graphics;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
  internal struct GlyphRunRenderer
  {
    #region Constructors

    internal GlyphRunRenderer(TextRenderer renderer, NGlyphRunRange range)
    {
      this.range = range;
      this.renderer = renderer;
      originX = 0;
      originY = 0;
      clippedRun = null;
      scale = 1.0;
      pixelWidth = 0;
      pixelHeight = 0;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// The location is multiplied by a factor read from the run's layout. Each glyph's pixel
    /// position, divided by scale, is then added to it.
    /// </summary>
    internal void DrawGlyphs(Point2D location)
    {
      NGlyphRunRange range = this.range;
      NGlyphRun glyphRun = range.glyphRun;
      int beginCharIndex = range.beginCharIndex;
      int endCharIndex = range.endCharIndex;
      int beginGlyphIndex = range.beginGlyphIndex;
      int endGlyphIndex = range.endGlyphIndex;
      int offsetX = originX;
      int offsetY = originY;
      bool[] isDeleted = glyphRun.IsDeleted;
      GlyphInfo[] glyphs = glyphRun.Glyphs;
      int[] charIndices = glyphRun.CharIndices;
      byte[] variantIndices = glyphRun.VariantIndices;
      double[] ends = glyphRun.Ends;
      double[] yEnds = glyphRun.YEnds;
      GlyphInfo glyph;
      int charIndex;
      byte variantIndex;
      GlyphBitmap bitmap;
      object tag = renderer.Tag;
      PaintDelegates.ExtendedPaintHandler paintHandler = renderer.State;
      Nevron.Internal.GlyphBitmap paintInfo;
      double layoutScale = glyphRun.Layout.ime.vfj;
      location.X *= layoutScale;
      location.Y *= layoutScale;

      // Glyph indices run from begin to end inclusive. A glyph is painted only if it is not
      // deleted, its flag is set, and its character index lies within the range's inclusive
      // character bounds.
      for (int index = beginGlyphIndex; index <= endGlyphIndex; index++)
      {
        glyph = glyphs[index];
        if (!isDeleted[index] && glyph.xkj)
        {
          charIndex = charIndices[index];
          if (beginCharIndex <= charIndex && endCharIndex >= charIndex)
          {
            variantIndex = variantIndices[index];
            // The variant index picks which bitmap of the glyph is drawn and is also passed on as
            // RunOrdinal.
            bitmap = glyph.elj[variantIndex];
            // Positions are truncated to whole pixels and shifted by the origin, so the outline
            // range's minimum X becomes 0. The y value uses the per-glyph vertical end when the
            // run has one, and 0 otherwise.
            float x = (int)ends[index] + offsetX;
            float y = (yEnds == null ? 0 : (int)yEnds[index]) + (offsetY - (int)glyph.ykj);
            float width = bitmap.jcg;
            float height = bitmap.kcg;
            paintInfo.Bitmap = bitmap;
            paintInfo.RunOrdinal = variantIndex;
            paintInfo.GlyphInfo = glyph;
            // Dividing by scale turns pixels of a clipped run back into unscaled units. With scale
            // 2, a glyph at x 40 that is 10 wide is reported at location.X + 20 and 5 wide.
            paintHandler.Invoke(tag, (float)(location.X + x / scale), (float)(location.Y + y / scale), (float)(width / scale), (float)(height / scale), paintInfo);
          }
        }
      }
    }
    /// <summary>
    /// Returns false with an empty size when the scale is zero or the range has no positive pixel
    /// area. Otherwise it sets range, scale and origin for DrawGlyphs, fills size, and replaces
    /// location with one that lands on a whole device pixel.
    /// </summary>
    internal bool TryComputeLayout(ref NGlyphRunRange range, ref Point2D location, AffineMatrix transform, out Dimensions size)
    {
      // Assigning the struct to a local copies it, so ApplyOperation changes only this copy and
      // not the renderer's.
      PixelSnapTransform snapTransform = renderer.Cache;
      snapTransform.ApplyOperation(ref transform);
      bool isClipped;
      NRange2D bounds;
      int width, height;
      Point2D offset, devicePoint;

      // isIdentity is true here only when SetSwapped found a non-zero diagonal, so scale is the
      // longer of the two column lengths. For example, M11 3, M21 4, M12 0 and M22 1 give 25
      // against 1, so scale is 5.
      if (snapTransform.isIdentity)
      {
        double scaleXSquared = transform.M11 * transform.M11 + transform.M21 * transform.M21;
        double scaleYSquared = transform.M12 * transform.M12 + transform.M22 * transform.M22;
        if (scaleXSquared > scaleYSquared)
          scale = Math.Sqrt(scaleXSquared);
        else
          scale = Math.Sqrt(scaleYSquared);
      }
      else
      {
        // Axis-aligned case: scale is xScale when x is scaled, then the larger of yScale and the
        // current value when y is scaled. With only y scaled at 0.5, the result stays 1.
        scale = 1.0;
        if ((snapTransform.xMode & PixelSnapTransform.TransformMode.ScaleFlag) != 0)
          scale = snapTransform.xScale;
        if ((snapTransform.yMode & PixelSnapTransform.TransformMode.ScaleFlag) != 0)
          scale = Math.Max(snapTransform.yScale, scale);
      }

      // A zero scale would divide by zero further down.
      if (scale == 0.0)
      {
        size = Dimensions.Empty;
        return false;
      }

      // Scales within 0.001 of 1 use the range as it is. Other scales draw from a range clipped
      // for that scale, and its run is kept in clippedRun.
      if (Math.Abs(scale - 1.0) > 0.001)
      {
        this.range = range.Clip(renderer.Owner, scale);
        clippedRun = this.range.glyphRun;
        isClipped = true;
      }
      else
      {
        this.range = range;
        clippedRun = null;
        isClipped = false;
      }

      // Outline extents are truncated to int, so a range narrower or shorter than one pixel counts
      // as empty.
      bounds = this.range.GetOutlineRange();
      width = (int)(bounds.XMax - bounds.XMin);
      height = (int)(bounds.YMax - bounds.YMin);
      if (width <= 0 || height <= 0)
      {
        size = Dimensions.Empty;
        return false;
      }

      // A clipped run is measured in scaled pixels, so the size is divided back; 40 pixels at
      // scale 2 are reported as 20.
      if (isClipped)
      {
        size.Width = width / scale;
        size.Height = height / scale;
      }
      else
      {
        size.Width = width;
        size.Height = height;
      }

      pixelWidth = width;
      pixelHeight = height;
      // originX moves the left edge to 0. originY is the maximum Y, which DrawGlyphs adds to each
      // glyph's y.
      originX = -(int)bounds.XMin;
      originY = (int)bounds.YMax;

      // offset runs from the location to the bitmap's corner in unscaled units. Its y part
      // includes a value from the run's layout multiplied by the DPI scale.
      offset = new Point2D(-originX / scale, (this.range.glyphRun.Layout.jme * renderer.DpiScale - originY) / scale);
      // The location is taken into device pixels by transforming it and then applying the DPI
      // scale. The offset is added through the matrix's linear part only, and the sum is rounded
      // to a whole pixel. The result is taken back to DPI-independent units and through the
      // inverse transform, so the bitmap's corner falls exactly on a pixel.
      devicePoint.X = location.X;
      devicePoint.Y = location.Y;
      transform.TransformCoordinates(ref devicePoint.X, ref devicePoint.Y);
      devicePoint.X *= renderer.DpiScale;
      devicePoint.Y *= renderer.DpiScale;
      devicePoint.X += offset.X * transform.M11 + offset.Y * transform.M21;
      devicePoint.Y += offset.X * transform.M12 + offset.Y * transform.M22;
      devicePoint.X = NMath.Round(devicePoint.X);
      devicePoint.Y = NMath.Round(devicePoint.Y);
      devicePoint.X *= renderer.InverseDpiScale;
      devicePoint.Y *= renderer.InverseDpiScale;
      // The size is also returned in DPI-independent units.
      size.Width *= renderer.InverseDpiScale;
      size.Height *= renderer.InverseDpiScale;
      location = transform.InverseTransformPoint(devicePoint);
      return true;
    }

    #endregion

    #region Fields

    private double scale;
    private NGlyphRunRange range;
    private TextRenderer renderer;
    private int originX;
    private int originY;
    private NGlyphRun clippedRun;
    private int pixelWidth;
    private int pixelHeight;

    #endregion
  }
}

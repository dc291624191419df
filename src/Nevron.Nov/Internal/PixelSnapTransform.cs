/*
 * Snaps coordinates to a pixel grid under an affine transform, one axis at a time. A value is
 * mapped through that axis's scale and offset, rounded there, and mapped back. ApplyOperation
 * reads a matrix and records, for each axis, whether scale, offset, both or neither apply. Until
 * ApplyOperation runs, isIdentity stays true and the mode-aware methods return their input
 * unchanged. The logical methods move values to pixel centers (floor plus 0.5), and the device
 * methods move them to pixel edges (floor of value plus 0.5).
 */
using System;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
  internal struct PixelSnapTransform
  {
    #region Constructors

    /// <summary>
    /// A pixelSize of exactly 1.0 clears hasScale, so the rounding helpers skip the grid
    /// multiplication. Any other value stores its inverse, so the helpers multiply instead of
    /// dividing.
    /// </summary>
    internal PixelSnapTransform(double pixelSize)
    {
      if (pixelSize == 1.0)
      {
        hasScale = false;
        this.pixelSize = 1.0;
        inversePixelSize = 1.0;
      }
      else
      {
        hasScale = true;
        this.pixelSize = pixelSize;
        inversePixelSize = 1.0 / pixelSize;
      }
      xMode = TransformMode.Identity;
      yMode = TransformMode.Identity;
      xScale = 0.0;
      yScale = 0.0;
      xOffset = 0.0;
      yOffset = 0.0;
      // Starting as identity makes every mode-aware method return its input until ApplyOperation
      // runs.
      isIdentity = true;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Every branch sets isIdentity. The four listed kind codes choose axis-aligned setups, and any
    /// other code goes to SetSwapped, which either handles swapped axes or turns snapping off.
    /// </summary>
    internal void ApplyOperation(ref AffineMatrix matrix)
    {
      switch (matrix.KindCode)
      {
        case 1:
          ClearModes();
          return;
        case 2:
          SetOffset(matrix.OffsetX, matrix.OffsetY);
          return;
        case 4:
          SetScale(matrix.Elem11, matrix.Elem22);
          return;
        case 6:
          SetScaleOffset(matrix.Elem11, matrix.Elem22, matrix.OffsetX, matrix.OffsetY);
          return;
        default:
          SetSwapped(ref matrix);
          return;
      }
    }
    /// <summary>
    /// Snapping stays on with both axes untransformed, so values are rounded directly on the grid.
    /// </summary>
    internal void ClearModes()
    {
      isIdentity = false;
      xMode = TransformMode.Identity;
      yMode = TransformMode.Identity;
    }

    /// <summary>
    /// Maps x into the transformed axis, moves it to a pixel center there, and maps it back. For
    /// example, with xScale 2 and a unit grid, 1.3 becomes 2.6, then 2.5, then 1.25.
    /// </summary>
    internal double SnapX(double x)
    {
      if (isIdentity)
        return x;

      switch (xMode)
      {
        case TransformMode.Identity:
          return PixelCenter(x);
        case TransformMode.Offset:
          // With xOffset 0.3, an x of 2.0 becomes 2.3, is centered to 2.5, and 2.2 is returned.
          return PixelCenter(x + xOffset) - xOffset;
        case TransformMode.Scaled:
          return PixelCenter(xScale * x) / xScale;
        default:
          return (PixelCenter(xScale * x + xOffset) - xOffset) / xScale;
      }
    }
    internal double SnapY(double y)
    {
      if (isIdentity)
        return y;

      switch (yMode)
      {
        case TransformMode.Identity:
          return PixelCenter(y);
        case TransformMode.Offset:
          return PixelCenter(y + yOffset) - yOffset;
        case TransformMode.Scaled:
          return PixelCenter(yScale * y) / yScale;
        default:
          return (PixelCenter(yScale * y + yOffset) - yOffset) / yScale;
      }
    }
    /// <summary>
    /// Same mapping as SnapX, but it rounds to the nearest pixel edge. With xScale 2, 1.3 becomes
    /// 2.6, then 3, then 1.5.
    /// </summary>
    internal double ToPixelX(double x)
    {
      if (isIdentity)
        return x;

      switch (xMode)
      {
        case TransformMode.Identity:
          return RoundToPixel(x);
        case TransformMode.Offset:
          return RoundToPixel(x + xOffset) - xOffset;
        case TransformMode.Scaled:
          return RoundToPixel(xScale * x) / xScale;
        default:
          return (RoundToPixel(xScale * x + xOffset) - xOffset) / xScale;
      }
    }
    internal double ToPixelY(double y)
    {
      if (isIdentity)
        return y;

      switch (yMode)
      {
        case TransformMode.Identity:
          return RoundToPixel(y);
        case TransformMode.Offset:
          return RoundToPixel(y + yOffset) - yOffset;
        case TransformMode.Scaled:
          return RoundToPixel(yScale * y) / yScale;
        default:
          return (RoundToPixel(yScale * y + yOffset) - yOffset) / yScale;
      }
    }

    /// <summary>
    /// Gives the same results as SnapX and SnapY, but checks hasScale once instead of for each
    /// coordinate. The Scaled helpers always use pixelSize, and the Center helpers use the unit
    /// grid.
    /// </summary>
    internal void ToLogicalPoint(ref NPoint value)
    {
      if (isIdentity)
        return;

      if (hasScale)
      {
        value.X = ScaledCenterX(value.X);
        value.Y = ScaledCenterY(value.Y);
        return;
      }
      value.X = CenterX(value.X);
      value.Y = CenterY(value.Y);
    }
    internal void ToLogicalCoords(ref double x, ref double y)
    {
      if (isIdentity)
        return;

      if (hasScale)
      {
        x = ScaledCenterX(x);
        y = ScaledCenterY(y);
        return;
      }
      x = CenterX(x);
      y = CenterY(y);
    }
    /// <summary>
    /// Device counterpart of ToLogicalPoint; for each coordinate it gives the same result as
    /// ToPixelX and ToPixelY.
    /// </summary>
    internal void ToDevicePoint(ref NPoint value)
    {
      if (isIdentity)
        return;

      if (hasScale)
      {
        value.X = ScaledRoundX(value.X);
        value.Y = ScaledRoundY(value.Y);
        return;
      }
      value.X = RoundDeviceX(value.X);
      value.Y = RoundDeviceY(value.Y);
    }
    internal void ToDeviceCoords(ref double x, ref double y)
    {
      if (isIdentity)
        return;

      if (hasScale)
      {
        x = ScaledRoundX(x);
        y = ScaledRoundY(y);
        return;
      }
      x = RoundDeviceX(x);
      y = RoundDeviceY(y);
    }
    internal void ToLogicalRect(ref NRectangle rect)
    {
      if (isIdentity)
        return;

      // Right and Bottom are read before X and Y change, because afterwards they would be computed
      // from the moved corner. Width and Height are rebuilt from the snapped edges.
      double right = rect.Right;
      double bottom = rect.Bottom;
      if (hasScale)
      {
        rect.X = ScaledCenterX(rect.X);
        rect.Y = ScaledCenterY(rect.Y);
        rect.Width = ScaledCenterX(right) - rect.X;
        rect.Height = ScaledCenterY(bottom) - rect.Y;
        return;
      }
      // In Identity mode, X 0.2 and a right edge of 1.2 become 0.5 and 1.5, so Width stays 1.
      rect.X = CenterX(rect.X);
      rect.Y = CenterY(rect.Y);
      rect.Width = CenterX(right) - rect.X;
      rect.Height = CenterY(bottom) - rect.Y;
    }
    internal void ToDeviceRect(ref NRectangle rect)
    {
      if (isIdentity)
        return;

      double right = rect.Right;
      double bottom = rect.Bottom;
      if (hasScale)
      {
        rect.X = ScaledRoundX(rect.X);
        rect.Y = ScaledRoundY(rect.Y);
        rect.Width = ScaledRoundX(right) - rect.X;
        rect.Height = ScaledRoundY(bottom) - rect.Y;
        return;
      }
      // Edge rounding can change the size: X 0.2 and a right edge of 1.7 become 0 and 2, so Width
      // grows from 1.5 to 2.
      rect.X = RoundDeviceX(rect.X);
      rect.Y = RoundDeviceY(rect.Y);
      rect.Width = RoundDeviceX(right) - rect.X;
      rect.Height = RoundDeviceY(bottom) - rect.Y;
    }
    /// <summary>
    /// Only the first rectCount entries change. Each one is copied out, adjusted as in
    /// ToDeviceRect, and stored back.
    /// </summary>
    internal void ToDeviceRects(NRectangle[] rects, int rectCount)
    {
      if (isIdentity)
        return;

      NRectangle rectangle;
      if (hasScale)
      {
        for (int index = 0; index < rectCount; ++index)
        {
          rectangle = rects[index];
          double right = rectangle.Right;
          double bottom = rectangle.Bottom;
          rectangle.X = ScaledRoundX(rectangle.X);
          rectangle.Y = ScaledRoundY(rectangle.Y);
          rectangle.Width = ScaledRoundX(right) - rectangle.X;
          rectangle.Height = ScaledRoundY(bottom) - rectangle.Y;
          rects[index] = rectangle;
        }
        return;
      }
      for (int index = 0; index < rectCount; ++index)
      {
        rectangle = rects[index];
        double right = rectangle.Right;
        double bottom = rectangle.Bottom;
        rectangle.X = RoundDeviceX(rectangle.X);
        rectangle.Y = RoundDeviceY(rectangle.Y);
        rectangle.Width = RoundDeviceX(right) - rectangle.X;
        rectangle.Height = RoundDeviceY(bottom) - rectangle.Y;
        rects[index] = rectangle;
      }
    }
    /// <summary>
    /// Each bound is snapped on its own axis, and SnapX and SnapY pick the grid on every call.
    /// </summary>
    internal void ToLogicalRange(ref NRange2D range)
    {
      if (isIdentity)
        return;

      range.XMin = SnapX(range.XMin);
      range.XMax = SnapX(range.XMax);
      range.YMin = SnapY(range.YMin);
      range.YMax = SnapY(range.YMax);
    }
    internal void ToDeviceRange(ref NRange2D range)
    {
      if (isIdentity)
        return;

      range.XMin = ToPixelX(range.XMin);
      range.XMax = ToPixelX(range.XMax);
      range.YMin = ToPixelY(range.YMin);
      range.YMax = ToPixelY(range.YMax);
    }
    /// <summary>
    /// Edits the array in place, treating each point as ToLogicalPoint would.
    /// </summary>
    internal void ToLogicalPoints(NPoint[] points)
    {
      if (isIdentity)
        return;

      int length = points.Length;
      if (hasScale)
      {
        for (int index = 0; index < length; ++index)
        {
          NPoint nPoint = points[index];
          nPoint.X = ScaledCenterX(nPoint.X);
          nPoint.Y = ScaledCenterY(nPoint.Y);
          points[index] = nPoint;
        }
        return;
      }
      for (int index = 0; index < length; ++index)
      {
        NPoint nPoint = points[index];
        nPoint.X = CenterX(nPoint.X);
        nPoint.Y = CenterY(nPoint.Y);
        points[index] = nPoint;
      }
    }
    internal void ToDevicePoints(NPoint[] points)
    {
      if (isIdentity)
        return;

      int length = points.Length;
      if (hasScale)
      {
        for (int index = 0; index < length; ++index)
        {
          NPoint nPoint = points[index];
          nPoint.X = ScaledRoundX(nPoint.X);
          nPoint.Y = ScaledRoundY(nPoint.Y);
          points[index] = nPoint;
        }
        return;
      }
      for (int index = 0; index < length; ++index)
      {
        NPoint nPoint = points[index];
        nPoint.X = RoundDeviceX(nPoint.X);
        nPoint.Y = RoundDeviceY(nPoint.Y);
        points[index] = nPoint;
      }
    }
    /// <summary>
    /// These four methods check neither isIdentity nor the axis modes; they only round on the pixel
    /// grid.
    /// </summary>
    internal double ToLogicalX(double x)
    {
      return PixelCenter(x);
    }
    internal double ToLogicalY(double y)
    {
      return PixelCenter(y);
    }
    internal double ToDeviceX(double x)
    {
      return RoundToPixel(x);
    }
    internal double ToDeviceY(double y)
    {
      return RoundToPixel(y);
    }
    /// <summary>
    /// Rounds a value without applying the axis offset in any mode. Offset behaves like Identity,
    /// and the default ScaledOffset path behaves like Scaled.
    /// </summary>
    internal double RoundX(double value)
    {
      if (isIdentity)
        return value;

      switch (xMode)
      {
        case TransformMode.Identity:
        case TransformMode.Offset:
          return SnapToPixel(value);
        case TransformMode.Scaled:
          return SnapToPixel(xScale * value) / xScale;
        default:
          return SnapToPixel(xScale * value) / xScale;
      }
    }
    /// <summary>
    /// Like RoundX, but a non-zero value never rounds to zero. With xScale 2 and a unit grid, 0.1
    /// becomes 0.2 and snaps to 0, so pixelSize 1 is used instead and 0.5 is returned.
    /// </summary>
    internal double RoundNonZeroX(double value)
    {
      if (isIdentity)
        return value;

      switch (xMode)
      {
        case TransformMode.Identity:
        case TransformMode.Offset:
          return SnapToPixelNonZero(value);
        case TransformMode.Scaled:
          return SnapToPixelNonZero(xScale * value) / xScale;
        default:
          return SnapToPixelNonZero(xScale * value) / xScale;
      }
    }
    internal double RoundY(double value)
    {
      if (isIdentity)
        return value;

      switch (yMode)
      {
        case TransformMode.Identity:
        case TransformMode.Offset:
          return SnapToPixel(value);
        case TransformMode.Scaled:
          return SnapToPixel(yScale * value) / yScale;
        default:
          return SnapToPixel(yScale * value) / yScale;
      }
    }
    internal double RoundNonZeroY(double value)
    {
      if (isIdentity)
        return value;

      switch (yMode)
      {
        case TransformMode.Identity:
        case TransformMode.Offset:
          return SnapToPixelNonZero(value);
        case TransformMode.Scaled:
          return SnapToPixelNonZero(yScale * value) / yScale;
        default:
          return SnapToPixelNonZero(yScale * value) / yScale;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// An offset that already lies on the grid leaves pixel centers and edges where they were, so
    /// that axis stays Identity. For example, 3.0 gives Identity and 3.4 gives Offset.
    /// </summary>
    private void SetOffset(double offsetX, double offsetY)
    {
      isIdentity = false;
      if (offsetX != SnapToPixel(offsetX))
      {
        xOffset = offsetX;
        xMode = TransformMode.Offset;
      }
      else
        xMode = TransformMode.Identity;

      if (offsetY != SnapToPixel(offsetY))
      {
        yOffset = offsetY;
        yMode = TransformMode.Offset;
        return;
      }
      yMode = TransformMode.Identity;
    }
    /// <summary>
    /// A scale of exactly 1 leaves that axis in Identity mode. xScale and yScale are written only
    /// when used; an older value may remain but is not read in Identity mode.
    /// </summary>
    private void SetScale(double scaleX, double scaleY)
    {
      isIdentity = false;
      if (scaleX != 1.0)
      {
        xScale = scaleX;
        xMode = TransformMode.Scaled;
      }
      else
        xMode = TransformMode.Identity;

      if (scaleY != 1.0)
      {
        yScale = scaleY;
        yMode = TransformMode.Scaled;
        return;
      }
      yMode = TransformMode.Identity;
    }
    /// <summary>
    /// Flags are OR-ed onto Identity, so each axis ends as Identity, Offset, Scaled or ScaledOffset
    /// (7). The switches handle ScaledOffset in their default branch.
    /// </summary>
    private void SetScaleOffset(double scaleX, double scaleY, double offsetX, double offsetY)
    {
      isIdentity = false;
      xMode = TransformMode.Identity;
      yMode = TransformMode.Identity;
      if (scaleX != 1.0)
      {
        xScale = scaleX;
        xMode |= TransformMode.ScaleFlag;
      }
      if (offsetX != SnapToPixel(offsetX))
      {
        xOffset = offsetX;
        xMode |= TransformMode.OffsetFlag;
      }
      if (scaleY != 1.0)
      {
        yScale = scaleY;
        yMode |= TransformMode.ScaleFlag;
      }
      if (offsetY != SnapToPixel(offsetY))
      {
        yOffset = offsetY;
        yMode |= TransformMode.OffsetFlag;
      }
    }
    /// <summary>
    /// When both diagonal elements are zero, the axes are swapped. The x mode then takes its scale
    /// from Elem12 and its offset from OffsetY, and the y mode takes them from Elem21 and OffsetX.
    /// Any other matrix sets isIdentity, which turns snapping off and leaves the modes as they
    /// were.
    /// </summary>
    private void SetSwapped(ref AffineMatrix matrix)
    {
      if (matrix.Elem11 == 0.0 && matrix.Elem22 == 0.0)
      {
        isIdentity = false;
        xMode = TransformMode.Identity;
        yMode = TransformMode.Identity;
        if (matrix.Elem12 != 1.0)
        {
          xScale = matrix.Elem12;
          xMode |= TransformMode.ScaleFlag;
        }
        if (matrix.OffsetY != SnapToPixel(matrix.OffsetY))
        {
          xOffset = matrix.OffsetY;
          xMode |= TransformMode.OffsetFlag;
        }
        if (matrix.Elem21 != 1.0)
        {
          yScale = matrix.Elem21;
          yMode |= TransformMode.ScaleFlag;
        }
        if (matrix.OffsetX != SnapToPixel(matrix.OffsetX))
        {
          yOffset = matrix.OffsetX;
          yMode |= TransformMode.OffsetFlag;
          return;
        }
      }
      else
        isIdentity = true;
    }

    /// <summary>
    /// Used when hasScale is true; it matches the SnapX branches with the grid fixed to multiples
    /// of pixelSize.
    /// </summary>
    private double ScaledCenterX(double x)
    {
      switch (xMode)
      {
        case TransformMode.Identity:
          return ScaledPixelCenter(x);
        case TransformMode.Offset:
          return ScaledPixelCenter(x + xOffset) - xOffset;
        case TransformMode.Scaled:
          return ScaledPixelCenter(xScale * x) / xScale;
        default:
          return (ScaledPixelCenter(xScale * x + xOffset) - xOffset) / xScale;
      }
    }
    private double ScaledCenterY(double y)
    {
      switch (yMode)
      {
        case TransformMode.Identity:
          return ScaledPixelCenter(y);
        case TransformMode.Offset:
          return ScaledPixelCenter(y + yOffset) - yOffset;
        case TransformMode.Scaled:
          return ScaledPixelCenter(yScale * y) / yScale;
        default:
          return (ScaledPixelCenter(yScale * y + yOffset) - yOffset) / yScale;
      }
    }
    /// <summary>
    /// Unit-grid version of the pixel-center mapping, used when hasScale is false.
    /// </summary>
    private double CenterX(double x)
    {
      switch (xMode)
      {
        case TransformMode.Identity:
          return Math.Floor(x) + 0.5;
        case TransformMode.Offset:
          return Math.Floor(x + xOffset) + 0.5 - xOffset;
        case TransformMode.Scaled:
          return (Math.Floor(xScale * x) + 0.5) / xScale;
        default:
          return (Math.Floor(xScale * x + xOffset) + 0.5 - xOffset) / xScale;
      }
    }
    private double CenterY(double y)
    {
      switch (yMode)
      {
        case TransformMode.Identity:
          return Math.Floor(y) + 0.5;
        case TransformMode.Offset:
          return Math.Floor(y + yOffset) + 0.5 - yOffset;
        case TransformMode.Scaled:
          return (Math.Floor(yScale * y) + 0.5) / yScale;
        default:
          return (Math.Floor(yScale * y + yOffset) + 0.5 - yOffset) / yScale;
      }
    }
    private double ScaledRoundX(double x)
    {
      switch (xMode)
      {
        case TransformMode.Identity:
          return ScaledRoundToPixel(x);
        case TransformMode.Offset:
          return ScaledRoundToPixel(x + xOffset) - xOffset;
        case TransformMode.Scaled:
          return ScaledRoundToPixel(xScale * x) / xScale;
        default:
          return (ScaledRoundToPixel(xScale * x + xOffset) - xOffset) / xScale;
      }
    }
    private double ScaledRoundY(double y)
    {
      switch (yMode)
      {
        case TransformMode.Identity:
          return ScaledRoundToPixel(y);
        case TransformMode.Offset:
          return ScaledRoundToPixel(y + yOffset) - yOffset;
        case TransformMode.Scaled:
          return ScaledRoundToPixel(yScale * y) / yScale;
        default:
          return (ScaledRoundToPixel(yScale * y + yOffset) - yOffset) / yScale;
      }
    }
    /// <summary>
    /// Taking the floor of value plus 0.5 rounds halves upward: 2.5 gives 3 and -2.5 gives -2.
    /// </summary>
    private double RoundDeviceX(double x)
    {
      switch (xMode)
      {
        case TransformMode.Identity:
          return Math.Floor(x + 0.5);
        case TransformMode.Offset:
          return Math.Floor(x + xOffset + 0.5) - xOffset;
        case TransformMode.Scaled:
          return Math.Floor(xScale * x + 0.5) / xScale;
        default:
          return (Math.Floor(xScale * x + xOffset + 0.5) - xOffset) / xScale;
      }
    }
    private double RoundDeviceY(double y)
    {
      switch (yMode)
      {
        case TransformMode.Identity:
          return Math.Floor(y + 0.5);
        case TransformMode.Offset:
          return Math.Floor(y + yOffset + 0.5) - yOffset;
        case TransformMode.Scaled:
          return Math.Floor(yScale * y + 0.5) / yScale;
        default:
          return (Math.Floor(yScale * y + yOffset + 0.5) - yOffset) / yScale;
      }
    }
    /// <summary>
    /// With pixelSize 0.5, 1.3 becomes 2.6 grid units, then floor 2, then center 2.5, and 1.25 is
    /// returned.
    /// </summary>
    private double PixelCenter(double x)
    {
      if (!hasScale)
        return Math.Floor(x) + 0.5;

      return (Math.Floor(x * inversePixelSize) + 0.5) * pixelSize;
    }
    /// <summary>
    /// Same as PixelCenter but always on multiples of pixelSize; when pixelSize is 1 the results
    /// match.
    /// </summary>
    private double ScaledPixelCenter(double x)
    {
      return (Math.Floor(x * inversePixelSize) + 0.5) * pixelSize;
    }
    /// <summary>
    /// Rounds to the nearest grid edge. With pixelSize 0.5, 1.3 gives floor(3.1) = 3, and 1.5 is
    /// returned.
    /// </summary>
    private double RoundToPixel(double x)
    {
      if (!hasScale)
        return Math.Floor(x + 0.5);

      return pixelSize * Math.Floor(x * inversePixelSize + 0.5);
    }
    private double ScaledRoundToPixel(double x)
    {
      return pixelSize * Math.Floor(x * inversePixelSize + 0.5);
    }
    /// <summary>
    /// Same rounding as RoundToPixel; the Set methods also use it to test whether an offset already
    /// lies on the grid.
    /// </summary>
    private double SnapToPixel(double x)
    {
      if (!hasScale)
        return Math.Floor(x + 0.5);

      return pixelSize * Math.Floor(x * inversePixelSize + 0.5);
    }
    /// <summary>
    /// A zero input stays zero. Any other input that rounds to zero returns pixelSize with the
    /// input's sign, so on a unit grid 0.3 gives 1 and -0.3 gives -1.
    /// </summary>
    private double SnapToPixelNonZero(double x)
    {
      if (x == 0.0)
        return SnapToPixel(x);

      double original = x;
      x = SnapToPixel(x);
      if (x == 0.0)
      {
        if (original > 0.0)
          return pixelSize;

        return -pixelSize;
      }
      return x;
    }

    #endregion

    #region Fields

    /// <summary>
    /// When true, snapping is off in every mode-aware method. When false, xMode and yMode decide
    /// how each axis is mapped.
    /// </summary>
    internal bool isIdentity;
    internal TransformMode xMode;
    internal double xOffset;
    /// <summary>
    /// Divisor in the Scaled and ScaledOffset modes, so it is only read when the ScaleFlag is set.
    /// </summary>
    internal double xScale;
    internal TransformMode yMode;
    internal double yOffset;
    internal double yScale;
    internal bool hasScale;
    internal double pixelSize;
    internal double inversePixelSize;

    #endregion

    #region Enumerations

    /// <summary>
    /// OffsetFlag and ScaleFlag are OR-ed onto Identity (1), so Offset is 3, Scaled is 5 and
    /// ScaledOffset is 7. Code that tests a single flag must use a bitwise AND, as GlyphRunRenderer
    /// does.
    /// </summary>
    internal enum TransformMode
    {
      Identity = 1,
      OffsetFlag = 2,
      ScaleFlag = 4,
      Scaled = 5,
      Offset = 3,
      ScaledOffset = 7
    }

    #endregion
  }
}

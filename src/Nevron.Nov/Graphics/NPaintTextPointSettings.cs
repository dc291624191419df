/*
 * Holds the alignment and single-line settings that a text paint call uses. It also converts one
 * combined content alignment into the separate horizontal and vertical text alignments those
 * settings need.
 */
namespace Nevron.Nov.Graphics
{
  /// <summary>
  /// NPaintTextPointSettings members specify settings to be applied when rendering text.
  /// </summary>
  public struct NPaintTextPointSettings
  {
	  /// <summary>
	  /// Horizontal text alignment settings.
	  /// </summary>
	  public ENTextHorzAlign HorzAlign;
	  /// <summary>
	  /// Vertical text alignment settings.
	  /// </summary>
	  public ENTextVertAlign VertAlign;
	  /// <summary>
	  /// Bool value indicating whether text will be treated as single line or not.
	  /// </summary>
	  public bool SingleLine;

    /// <summary>
    /// Splits the value into a column (Left, Center, Right) and a row, where Middle becomes Center.
    /// For example, MiddleRight gives Right and Center, and BottomLeft gives Left and Bottom.
    /// </summary>
    internal static void ToTextAlignment(ENContentAlignment settings, out ENTextHorzAlign horzAlign, out ENTextVertAlign vertAlign)
    {
      switch (settings)
      {
        case ENContentAlignment.TopLeft:
          horzAlign = ENTextHorzAlign.Left;
          vertAlign = ENTextVertAlign.Top;
          break;
        case ENContentAlignment.TopCenter:
          horzAlign = ENTextHorzAlign.Center;
          vertAlign = ENTextVertAlign.Top;
          break;
        case ENContentAlignment.TopRight:
          horzAlign = ENTextHorzAlign.Right;
          vertAlign = ENTextVertAlign.Top;
          break;
        case ENContentAlignment.MiddleLeft:
          horzAlign = ENTextHorzAlign.Left;
          vertAlign = ENTextVertAlign.Center;
          break;
        case ENContentAlignment.MiddleCenter:
          horzAlign = ENTextHorzAlign.Center;
          vertAlign = ENTextVertAlign.Center;
          break;
        case ENContentAlignment.MiddleRight:
          horzAlign = ENTextHorzAlign.Right;
          vertAlign = ENTextVertAlign.Center;
          break;
        case ENContentAlignment.BottomLeft:
          horzAlign = ENTextHorzAlign.Left;
          vertAlign = ENTextVertAlign.Bottom;
          break;
        case ENContentAlignment.BottomCenter:
          horzAlign = ENTextHorzAlign.Center;
          vertAlign = ENTextVertAlign.Bottom;
          break;
        case ENContentAlignment.BottomRight:
          horzAlign = ENTextHorzAlign.Right;
          vertAlign = ENTextVertAlign.Bottom;
          break;
        // Any other value falls back to Left and Top, the same result as TopLeft, so both out
        // parameters are assigned on every path.
        default:
          horzAlign = ENTextHorzAlign.Left;
          vertAlign = ENTextVertAlign.Top;
          break;
      }
    }
  }
}

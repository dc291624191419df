/*
 * Holds the parameters of one font lookup and turns them into a FontKey whenever Font is read.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
  internal struct FontRequest
  {
    #region Constructors

    public FontRequest(string familyName, double size, double aspectRatio, TaskState variant, SwitchFlags rasterizationMode)
    {
      FamilyName = familyName;
      Size = size;
      this.aspectRatio = aspectRatio;
      Variant = variant;
      RasterizationMode = rasterizationMode;
    }

    #endregion

    #region Properties

    /// <summary>
    /// A new key is built on every read, so changes to the key do not flow back into this request.
    /// </summary>
    internal FontKey Font
    {
      get
      {
        // Variant and RasterizationMode are cast by numeric value to the ENFont enums, so their
        // values must line up with those enums.
        return new FontKey(FamilyName, Size, aspectRatio, (ENFontVariant)Variant, (ENFontRasterizationMode)RasterizationMode);
      }
    }

    #endregion

    #region Fields

    public readonly TaskState Variant;
    private double aspectRatio;
    public readonly double Size;
    public readonly SwitchFlags RasterizationMode;
    public readonly string FamilyName;

    #endregion
  }
}

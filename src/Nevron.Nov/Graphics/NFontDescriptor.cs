namespace Nevron.Nov.Graphics
{
  /// <summary>
  /// Describes a font face style consisting of font family name and font variant.
  /// </summary>
  public class NFontDescriptor : INDeeplyCloneable
  {
    #region Internal Fields
    internal string familyName; // the family name of the font
    internal ENFontVariant fontVariant; // the variant of the font
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of NFontDescriptor, using Arial as a default font family name.
    /// </summary>
    public NFontDescriptor()
    {
      familyName = DefaultSansFamilyName;
      fontVariant = ENFontVariant.Regular;
    }

    /// <summary>
    /// Creates a new instanmce of NFontDescriptor using the specified family name and font variant parameters.
    /// </summary>
    /// <param name="familyName"></param>
    /// <param name="fontVariant"></param>
    public NFontDescriptor(string familyName, ENFontVariant fontVariant)
    {
      this.familyName = familyName;
      this.fontVariant = fontVariant;
    }

    /// <summary>
    /// Creates a new instanmce of NFontDescriptor using the specified source instance.
    /// </summary>
    /// <param name="source">The source instance to copy.</param>
    public NFontDescriptor(NFontDescriptor source)
    {
      this.familyName = source.familyName;
      this.fontVariant = source.fontVariant;
    }
    #endregion
    #region Properties

    /// <summary>
    /// The default Sans Serif font family Name
    /// </summary>
    public const string DefaultSansFamilyName = "Arial";
    /// <summary>
    /// The default Serif font family Name
    /// </summary>
    public const string DefaultSerifFamilyName = "Times New Roman";
    /// <summary>
    /// The default monospace font family name
    /// </summary>
    public const string DefaultMonoFamilyName = "Cousine";
    /// <summary>
    /// The default Symbol font family Name
    /// </summary>
    public const string DefaultSymbolFamilyName = "SymbolNeu";

    /// <summary>
    /// Gets the font family name.
    /// </summary>
    public string FamilyName
    {
      get { return this.familyName; }
    }

    /// <summary>
    /// Gets the font variant.
    /// </summary>
    public ENFontVariant FontVariant
    {
      get { return this.fontVariant; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Overriden Equals method.
    /// </summary>
    /// <param name="obj">The object to compare to.</param>
    /// <returns>True if the instance equals the specified object.</returns>
    public override bool Equals(object obj)
    {
      NFontDescriptor d = obj as NFontDescriptor;
      if (d == null)
      {
        return false;
      }
      // Family names are compared with ordinal, case-sensitive string equality.
      return this.familyName == d.familyName && this.fontVariant == d.fontVariant;
    }

    /// <summary>
    /// Overriden GetHashCode method.
    /// </summary>
    /// <returns>Hash code of the object.</returns>
    public override int GetHashCode()
    {
      // Hash is based on the same fields that Equals compares.
      int hash = familyName == null ? 0 : familyName.GetHashCode();
      return (hash * 397) ^ (int)fontVariant;
    }

    /// <summary>
    /// Method that performs a deep memberwise clone of this instance.
    /// </summary>
    /// <returns>The object that is clone of this instance.</returns>
    public object DeepClone()
    {
      return new NFontDescriptor(this);
    }
    #endregion
  }
  
  /// <summary>
  /// Base abstract class for describing style and rendering mode of a font instance.
  /// </summary>
  public abstract class NFontFaceDescriptor
  {
    #region Internal Fields
    internal readonly double emSize;
    internal readonly ENFontRasterizationMode rasterizationMode;
    internal readonly string familyName;
    #endregion
    #region Constructors
    /// <summary>
    /// Default constructor that creates an Arial font instance with 9 em size.
    /// </summary>
    public NFontFaceDescriptor()
    {
      // Default family is hard-coded here rather than taken from
      // NFontDescriptor.DefaultSansFamilyName.
      this.familyName = "Arial";
      this.emSize = 9;
      this.rasterizationMode = ENFontRasterizationMode.Antialiased;
    }
    /// <summary>
    /// Constructor that creates a new font instance with the specified parameters.
    /// </summary>
    /// <param name="familyName"></param>
    /// <param name="size"></param>
    public NFontFaceDescriptor(string familyName, double size)
    {
      this.familyName = familyName;
      this.emSize = size;
      this.rasterizationMode = ENFontRasterizationMode.Antialiased;
    }
    /// <summary>
    /// Constructor that creates a new font instance with the specified parameters.
    /// </summary>
    /// <param name="familyName"></param>
    /// <param name="size"></param>
    /// <param name="rasterizationMode"></param>
    public NFontFaceDescriptor(string familyName, double size, ENFontRasterizationMode rasterizationMode)
    {
      this.familyName = familyName;
      this.emSize = size;
      this.rasterizationMode = rasterizationMode;
    }
    /// <summary>
    /// Creates a new font face descriptor from the specified source.
    /// </summary>
    /// <param name="source">Source NFontFaceDescriptor instance.</param>
    public NFontFaceDescriptor(NFontFaceDescriptor source)
    {
      emSize = source.emSize;
      this.familyName = source.familyName;
      rasterizationMode = source.rasterizationMode;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Returns the EM size of the font for which this NFontInstance instance has been created.
    /// </summary>
    public double EmSize
    {
      get { return this.emSize; }
    }

    /// <summary>
    /// Gets the rasterization mode of the font face.
    /// </summary>
    public ENFontRasterizationMode RasterizationMode
    {
      get { return this.rasterizationMode; }
    }

    /// <summary>
    /// Gets the font family name.
    /// </summary>
    public string FamilyName
    {
      get { return this.familyName; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Method that converts the specified font style to a font variant.
    /// </summary>
    /// <param name="fontStyle">ENFontStyle to convert.</param>
    /// <returns>Font variant.</returns>
    public static ENFontVariant FontStyleToFontVariant(ENFontStyle fontStyle)
    {
      ENFontVariant variant = ENFontVariant.Regular;
      // Only Bold and Italic are carried over; any other style bits are dropped.
      if ((fontStyle & ENFontStyle.Bold) != 0)
      {
        variant |= ENFontVariant.Bold;
      }
      if ((fontStyle & ENFontStyle.Italic) != 0)
      {
        variant |= ENFontVariant.Italic;
      }
      return variant;
    }

    /// <summary>
    /// Method that converts the specified font variant to a font style.
    /// </summary>
    /// <param name="fontVariant">ENFontVariant to convert.</param>
    /// <returns>Font style.</returns>
    public static ENFontStyle FontVariantToFontStyle(ENFontVariant fontVariant)
    {
      // Only Bold and Italic are carried over; any other variant bits are dropped.
      ENFontStyle style = ENFontStyle.Regular;
      if ((fontVariant & ENFontVariant.Bold) != 0)
      {
        style |= ENFontStyle.Bold;
      }
      if ((fontVariant & ENFontVariant.Italic) != 0)
      {
        style |= ENFontStyle.Italic;
      }
      return style;
    }
    #endregion
  }

  /// <summary>
  /// Specifies a font with specific style, size and rasterization mode.
  /// </summary>
  public class NFontFaceStyleDescriptor : NFontFaceDescriptor
  {
    #region Internal Fields
    internal readonly ENFontStyle fontStyle;
    #endregion
    #region Constructors
    /// <summary>
    /// Default constructor that creates an Arial font instance with 9 em size with regular style.
    /// </summary>
    public NFontFaceStyleDescriptor()
    {
      this.fontStyle = ENFontStyle.Regular;
    }
    /// <summary>
    /// Creates a new font face descriptor from the specified source.
    /// </summary>
    /// <param name="source">Source NFontFaceStyleDescriptor instance.</param>
    public NFontFaceStyleDescriptor(NFontFaceStyleDescriptor source) : base(source)
    {
      fontStyle = source.fontStyle;
    }

    /// <summary>
    /// Constructor that creates a new font instance with the specified parameters.
    /// </summary>
    /// <param name="familyName"></param>
    /// <param name="size"></param>
    /// <param name="fontStyle"></param>
    /// <param name="rasterizationMode"></param>
    public NFontFaceStyleDescriptor(string familyName, double size, ENFontStyle fontStyle, ENFontRasterizationMode rasterizationMode)
      : base(familyName, size, rasterizationMode)
    {
      this.fontStyle = fontStyle;
    }
    #endregion
    #region Properties

    /// <summary>
    /// Gets the font style.
    /// </summary>
    public ENFontStyle FontStyle
    {
      get { return this.fontStyle; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Returns the NFontDescriptor.
    /// </summary>
    /// <returns></returns>
    public NFontDescriptor GetFontDescriptor()
    {
      return new NFontDescriptor(this.familyName, NFontFaceDescriptor.FontStyleToFontVariant(this.fontStyle));
    }

    /// <summary>
    /// Overriden Equals method.
    /// </summary>
    /// <param name="obj">The object to compare to.</param>
    /// <returns>True if the instance equals the specified object.</returns>
    public override bool Equals(object obj)
    {
      if (!(obj is NFontFaceStyleDescriptor))
      {
        return false;
      }
      NFontFaceStyleDescriptor descriptor = (NFontFaceStyleDescriptor)obj;

      // Em sizes are compared for exact double equality.
      return (rasterizationMode == descriptor.rasterizationMode) && (this.emSize == descriptor.emSize) && (this.familyName == descriptor.familyName) && (this.fontStyle == descriptor.fontStyle);
    }


    /// <summary>
    /// Overriden GetHashCode method.
    /// </summary>
    /// <returns>Hash code of the object.</returns>
    public override int GetHashCode()
    {
      // Hash is based on the same fields that Equals compares.
      int hash = familyName == null ? 0 : familyName.GetHashCode();
      hash = (hash * 397) ^ emSize.GetHashCode();
      hash = (hash * 397) ^ (int)fontStyle;
      return (hash * 397) ^ (int)rasterizationMode;
    }


    #endregion
  }
}

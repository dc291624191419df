/*
 * Loads installed font faces, caches fonts by descriptor and scaled fonts by font key, and turns
 * glyph outlines into gamma-corrected bitmaps. Font and scaled-font lookups lock the service and
 * check the caches before creating anything. A scaled font is kept both in a first-level list and
 * in a weak-entry cache behind it. Rasterization goes through one shared rasterizer that is locked
 * for each glyph, and each bitmap produced is then passed through the gamma table.
 */
using System;

using Nevron.Nov;
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.TrueType
{
  /// <summary>
  /// Provides methods for working with TrueType fonts and rendering glyphs.
  /// </summary>
  public class NOTFontService
  {
	  #region Internal Fields

    /// <summary>
    /// First-level scaled-font cache. It is checked before the weak-entry cache and refilled from
    /// it when the weak-entry cache has a hit.
    /// </summary>
    private BoundedGlyphRunList m_FontInstanceCache;
	  internal WeakEntryCache<FontKey, ScaledFont> m_GlyphCacheHashtable;
    /// <summary>
    /// Keyed by the requested descriptor, which can differ from the installed face's own descriptor
    /// when a fallback was used.
    /// </summary>
    internal WeakEntryCache<NOTFontDescriptor, NOTFont> m_NOTFontCacheHashtable;
    internal NOTInstalledFontsMap    m_InstalledFonts;
    
    internal GlyphRasterizer m_FsBtmp; 						// shared glyph rasterizer
	  /// <summary>
	  /// Shared buffer with BITMAP_MAX_WIDTH capacity; NOTFont locks it while running a font
	  /// program.
	  /// </summary>
	  internal IndexBuffer  m_JrFsGlpfList;
	  internal byte[] m_GammaTable;
    
    private const int     BITMAP_MAX_WIDTH  = 2000;
    private const int     BITMAP_MAX_HEIGHT = 2000;

    #endregion
	  #region Constructors

    /// <summary>
    /// Constructor that creates a new NOTFontService instance from the specified list of physical fonts.
    /// </summary>
    /// <param name="physicalFonts"></param>
    internal NOTFontService(NList<NOTPhysicalFont> physicalFonts)
    {
      NList<NOTInstalledFont> installedFonts = new NList<NOTInstalledFont>();
      // Flattens every installed face of every physical font into one list for the map.
      for (int i = 0, count = physicalFonts.ItemCount; i < count; i++)
      {
        NOTPhysicalFont physicalFont = physicalFonts[i];
        installedFonts.AddRange(physicalFont.InstalledFonts);
      }
      m_InstalledFonts = new NOTInstalledFontsMap(installedFonts);
      m_GlyphCacheHashtable = new WeakEntryCache<FontKey, ScaledFont>();
      m_NOTFontCacheHashtable = new WeakEntryCache<NOTFontDescriptor, NOTFont>();
      m_FontInstanceCache = new BoundedGlyphRunList();
      m_FsBtmp = new GlyphRasterizer(ENFontRasterizationMode.Aliased);
      m_JrFsGlpfList = new IndexBuffer(BITMAP_MAX_WIDTH);
      CreateGammaTable();
    }

    #endregion
    #region Properties

    /// <summary>
    /// The glyph gamma table can be set to achieve a better gamma correction
    /// </summary>
    public byte[] GammaTable
    {
      get
      {
        return m_GammaTable;
      }
      set
      {
        if (value.Length != 256)
        {
          throw new Exception("Gamma table must have exactly 256 entries");
        }

        m_GammaTable = value;
      }
    }

    /// <summary>
    /// Gets the in-memory collection of installed fonts.
    /// </summary>
    public NOTInstalledFontsMap InstalledFontsMap
    {
      get
      {
        return m_InstalledFonts;
      }
    }

    #endregion
    #region Methods

    internal ScaledFontMetrics GetGlyph(FontKey fontKey)
    {
      // Double-checked lookup: a first attempt, then a second under the service lock so that two
      // threads do not both create the same scaled font. Monitor is re-entrant, so the helpers'
      // nested locks do not block.
      ScaledFont actual = GetCachedScaledFont(ref fontKey);
      if (actual == null)
      {
        NOTFontService sync = this;
        System.Threading.Monitor.Enter(sync);
        try
        {
          actual = GetCachedScaledFont(ref fontKey);
          if (actual == null)
          {
            actual = CreateCachedScaledFont(ref fontKey);
          }
        }
        finally
        {
          System.Threading.Monitor.Exit(sync);
        }
      }
      // Each call returns a new metrics object that wraps the shared cached font with the
      // requested size.
      return new ScaledFontMetrics(fontKey.Size, actual);
    }
	  internal NOTFont GetFont(NFontDescriptor descriptor)
    {
      return GetFont(new NOTFontDescriptor(descriptor.familyName, descriptor.fontVariant));
    }
    internal NOTFont GetFont(NOTFontDescriptor fontDescriptor)
    {
      NOTFontService sync = this;
      System.Threading.Monitor.Enter(sync);
      try
      {
        NOTFont test = FindCachedFont(fontDescriptor);
        if (test != null)
        {
          return test;
        }
        // On a cache miss, the installed map may return a fallback face; LoadFont then caches the
        // result under the requested descriptor.
        return LoadFont(fontDescriptor, m_InstalledFonts.FindInstalledFontWithFallback(fontDescriptor));
      }
      finally
      {
        System.Threading.Monitor.Exit(sync);
      }
    }
	  internal NOTFont GetSymbolFallbackFont(NOTFont font, char charCode)
    {
      NOTFontService sync = this;
      System.Threading.Monitor.Enter(sync);
      try
      {
        // Asks the installed map for a face for charCode given font; a null result is returned
        // directly.
        NOTInstalledFont symbolFallbackFont = m_InstalledFonts.FindFontForCharacter(font, charCode);
        if (symbolFallbackFont == null)
        {
          return null;
        }
        NOTFont local = FindCachedFont(symbolFallbackFont.m_FontDescriptor);
        if (local != null)
        {
          return local;
        }
        // Passing the installed font's own descriptor makes LoadFont skip its fallback branch and
        // cache the face under that descriptor.
        return LoadFont(symbolFallbackFont.Descriptor, symbolFallbackFont);
      }
      finally
      {
        System.Threading.Monitor.Exit(sync);
      }
    }
    internal GlyphBitmap InternalCreateGlyph(double size, GlyphOutline glyphOutline, NRectangle clipRect, RasterizationSettings settings, int maxBitmapWidth, int widthScale)
    {
      GlyphBitmap bitmap;
      if ((clipRect.Width == 0) || (clipRect.Height == 0))
      {
        return null;
      }
      switch (settings.Mode)
      {
        case ENFontRasterizationMode.Aliased:
          return ExternalCreateGlyph(size, glyphOutline, clipRect, settings);

        case ENFontRasterizationMode.Antialiased:
        case ENFontRasterizationMode.AntialiasedGridFit:
          {
            // Antialiased modes shift a clone of the outline, together with the clip, right by
            // maxBitmapWidth / widthScale. For example, maxBitmapWidth 2 and widthScale 4 give a
            // shift of 0.5.
            double step = (double)1 / (double)widthScale;
            double offset = step * maxBitmapWidth;
            glyphOutline = glyphOutline.Clone();
            glyphOutline.Translate(offset, 0);
            clipRect.Translate(offset, 0);
            bitmap = ExternalCreateGlyph(size, glyphOutline, clipRect, settings);
            return bitmap;
          }
        case ENFontRasterizationMode.SubPixel:
        case ENFontRasterizationMode.SubPixelGridFit:
          {
            // Subpixel modes stretch x by 3 and then shift by three times the antialiased offset.
            // The origin X is divided by 3 and truncated, which returns it to whole pixels.
            double step2 = (double)3 / (double)widthScale;
            double offset2 = step2 * maxBitmapWidth;
            glyphOutline = glyphOutline.Clone();
            glyphOutline.Scale(3, 1);
            clipRect.Scale(3, 1);
            glyphOutline.Translate(offset2, 0);
            clipRect.Translate(offset2, 0);
            bitmap = ExternalCreateGlyph(size, glyphOutline, clipRect, settings);
            if (bitmap != null)
            {
              bitmap.m_pntBitmapOrigin.X = (int)(bitmap.m_pntBitmapOrigin.X / 3d);
            }
            return bitmap;
          }
      }
      return null;
    }
    private GlyphBitmap ExternalCreateGlyph(double size, GlyphOutline glyphOutline, NRectangle rectClipRect, RasterizationSettings settings)
    {
      glyphOutline = glyphOutline.Clone();
      bool bypass = settings.UsesSubpixel;
      // CreateBitmap may change rectClipRect through ref and returns the bitmap origin; the sizes
      // below use the changed rectangle.
      NPoint pntBitmapOrigin = glyphOutline.CreateBitmap(ref rectClipRect, bypass);
      int widthInPixels;
      if (bypass)
      {
        // The subpixel width is rounded out to whole pixels and then counted in thirds. For
        // example, Left 4 and Right 14 give Ceiling(4.67) − Floor(1.33) = 5 − 1 = 4 pixels, which
        // is 12 columns.
        widthInPixels = (((int)Math.Ceiling((double)(rectClipRect.Right / 3)) - (int)Math.Floor((double)(rectClipRect.Left / 3))) * 3);
      }
      else
      {
        // Otherwise the edges round outwards: Left 0.5 and Right 10.2 give 11 − 0 = 11 pixels.
        widthInPixels = ((int)Math.Ceiling(rectClipRect.Right)) - ((int)Math.Floor(rectClipRect.Left));
      }
      if (widthInPixels <= 0)
      {
        return null;
      }
      int heightInPixels = ((int)Math.Ceiling(rectClipRect.Bottom)) - ((int)Math.Floor(rectClipRect.Top));
      if (heightInPixels <= 0)
      {
        return null;
      }
      // Sizes over 2000 are clamped, so very large glyphs are cut rather than refused.
      if (widthInPixels > BITMAP_MAX_WIDTH)
      {
        widthInPixels = BITMAP_MAX_WIDTH;
      }
      if (heightInPixels > BITMAP_MAX_HEIGHT)
      {
        heightInPixels = BITMAP_MAX_HEIGHT;
      }
      int actualWidthInPixels = widthInPixels;
      if (bypass)
      {
        // For subpixel glyphs, the actual width is a third of the column count.
        actualWidthInPixels = actualWidthInPixels / 3;
      }
      GlyphBitmap glyphBitmap = new GlyphBitmap(widthInPixels, heightInPixels, actualWidthInPixels);
      glyphBitmap.m_pntBitmapOrigin = pntBitmapOrigin;
      GlyphRasterizer rasterizer = m_FsBtmp;
      // The rasterizer is a single shared instance, so each glyph is drawn while holding its lock.
      System.Threading.Monitor.Enter(rasterizer);
      try
      {
        m_FsBtmp.Rasterize(size, glyphOutline, glyphBitmap, settings);
      }
      finally
      {
        System.Threading.Monitor.Exit(rasterizer);
      }
      // Gamma is applied after the lock is released, using whichever table is current at that
      // moment.
      glyphBitmap.AdjustToGammaTable(m_GammaTable);
      return glyphBitmap;
    }

    // Retrieves the glyph cache for the specified font style and size
    // Return null if not found
    private ScaledFont GetCachedScaledFont(ref FontKey fontKey)
    {
      NOTFontService sync = this;
      System.Threading.Monitor.Enter(sync);
      try
      {
        ScaledFont result = null;
        // A hit in the weak-entry cache is put back into the first-level cache so that the next
        // lookup finds it there.
        if (m_FontInstanceCache.TryGet(fontKey, out result))
        {
          return result;
        }
        if (!m_GlyphCacheHashtable.TryGetValue(fontKey, ref result))
        {
          return null;
        }
        m_FontInstanceCache.Put(fontKey, result);
        return result;
      }
      finally
      {
        System.Threading.Monitor.Exit(sync);
      }
    }

    // Creates the glyph cache for the specified font style and size
    private ScaledFont CreateCachedScaledFont(ref FontKey fontKey)
    {
      NOTFontService sync = this;
      System.Threading.Monitor.Enter(sync);
      try
      {
        // Resolves the font inside the same lock, then stores the new scaled font in both caches.
        NOTFont font = GetFont(fontKey.ToDescriptor());
        ScaledFont glyphParent = new ScaledFont(this, font, fontKey.Dpi, fontKey.Size, fontKey.Rasterization);
        m_GlyphCacheHashtable.Add(fontKey, glyphParent);
        m_FontInstanceCache.Put(fontKey, glyphParent);
        return glyphParent;
      }
      finally
      {
        System.Threading.Monitor.Exit(sync);
      }
    }
    private NOTFont FindCachedFont(NOTFontDescriptor fontDescriptor)
    {
      NOTFont NOpenTypeFont = null;
      if (!m_NOTFontCacheHashtable.TryGetValue(fontDescriptor, ref NOpenTypeFont))
      {
        return null;
      }
      return NOpenTypeFont;
    }
    private NOTFont LoadFont(NOTFontDescriptor fontDescriptor, NOTInstalledFont installedFont)
    {
      NOTFontDescriptor installedFontDesc = installedFont.Descriptor;
      NOTFont font;
      // For a fallback face, a font already cached under the face's own descriptor is returned
      // without also being cached under the requested descriptor.
      if (!fontDescriptor.Equals(installedFontDesc))
      {
        font = FindCachedFont(installedFontDesc);
        if (font != null)
        {
          return font;
        }
      }
      // The installed font reuses its last NOTFont while that font is still alive; the cache key
      // is a fresh copy of the requested descriptor.
      font = installedFont.GetNOTFont(this);
      m_NOTFontCacheHashtable.Add(new NOTFontDescriptor(fontDescriptor.m_FamilyName, fontDescriptor.m_FontVariant), font);
      return font;
    }
    // Creates the gamma table
    private void CreateGammaTable()
    {
      bool useGamma = true;
      // The clamp leaves gamma at 0.75, so each entry is 255 × (v / 255)^(1 / 0.75) rounded to the
      // nearest integer. 0 and 255 map to themselves, while 128 maps to 102, a darker midtone.
      double gamma = useGamma ? NMath.Max(0.1, NMath.Min(5.0, 0.75)) : 0.0;
      m_GammaTable = new byte[256];
      double gammaValue = 1.0 / gamma;
      for (int v = 0; v < 256; v++)
      {
        m_GammaTable[v] = (byte)NMath.Min(255, (int)((Math.Pow((double)v / 255.0, gammaValue) * 255.0) + 0.5));
      }
    }
    #endregion
  }
}

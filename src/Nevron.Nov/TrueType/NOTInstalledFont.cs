using System;
using System.IO;
using System.Text;

using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;

namespace Nevron.Nov.TrueType
{
  /// <summary>
  /// Represents a single physical font face contained within a font file that has already been installed in
  /// the <see cref="NOTInstalledFontsMap"/> owned by a <see cref="NOTFontService"/> instance.
  /// </summary>
	public sealed class NOTInstalledFont : System.IDisposable {
    #region Internal Fields

    /// <summary>
    /// Held weakly so the NOTFont can be collected when nothing else uses it; GetNOTFont rebuilds
    /// it on demand.
    /// </summary>
    private WeakReference    m_NOTFontWeakReference; // weak reference on the last installed instance of NOTFont
		internal System.IO.Stream       m_OTFontStream;
		internal CmapSubtable           m_CmapTable;
		internal uint                   m_OTFullVersion;
		internal bool                   m_Symbol;
		internal bool                   m_HasCMap310;
		internal NOTFontDescriptor      m_FontDescriptor;
		internal long                   m_FontStretch;
		internal NPanoseNumber          m_PanoseNumber;
		internal NOTPhysicalFont        m_PhysicalFont;
		private long                    m_OffsetTableOffset;

    #endregion
    #region Constructors

    /// <summary>
    /// Constructor that creates a new NOTInstalledFont instance from the specified physical font, stream and offset table offset.
    /// </summary>
    /// <param name="physicalFont">NOTPhysicalFont instance</param>
    /// <param name="stream">Stream instance</param>
    /// <param name="offsetTableOffset">Offset table offset</param>
    public NOTInstalledFont(NOTPhysicalFont physicalFont, Stream stream, long offsetTableOffset)
    {
      m_PhysicalFont = physicalFont;
      m_OffsetTableOffset = offsetTableOffset;
      // The reader is built over the stream passed in, which is read here only to fill descriptor,
      // PANOSE and cmap fields; the font's own stream is opened lazily by GetStream.
      FontFileReader ftable = new FontFileReader(stream);
      m_PanoseNumber = ftable.m_Panose;
      HeaderTable headTable = ftable.m_HeadTable;
      if (headTable != null)
      {
        m_OTFullVersion = headTable.Created;
      }
      // Without the table checked here, m_CmapTable stays null and m_Symbol stays false.
      if (ftable.HasTable(SignatureKind.Value3))
      {
        m_CmapTable = ftable.m_CmapTable.GetUnicodeSubtable();
        FontHeaderTable fontHeader = ftable.m_FontHeaderTable;
        // No Unicode subtable means the face is treated as a symbol font even if no symbol
        // subtable is found below.
        if (m_CmapTable == null)
        {
          m_Symbol = true;
          CmapSubtable symbolTable = ftable.m_CmapTable.GetSubtable(StatusKind.Value3, 0);
          if (symbolTable == null)
          {
            // Tried only when the first symbol subtable lookup returns null.
            symbolTable = ftable.m_CmapTable.GetSubtable(StatusKind.Value5, 0);
          }
          // If either table is missing, m_CmapTable stays null while m_Symbol is already true.
          if ((symbolTable != null) && (fontHeader != null))
          {
            // Create a virtual cmap table that maps from the f000 area, where the symbol chars are mapped in a symbol font, to the normal unicode range
            m_CmapTable = new SymbolRemapper(fontHeader, symbolTable);
          }
        }
      }
      NPanoseNumber panoseNumber = ftable.m_Panose;
      if (panoseNumber == null)
      {
        // Sentinel stretch value used when the font carries no PANOSE data.
        m_FontStretch = -0x4000000000000000L;
      }
      else
      {
        m_FontStretch = panoseNumber.ReadValue(CacheLimits.Default);
      }
      m_FontDescriptor = ftable.m_FontDescriptor;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="NOTInstalledFont"/> class.
    /// </summary>
    ~NOTInstalledFont()
    {
      // Finalizer path passes false so GC.SuppressFinalize is not called from the finalizer
      // thread.
      this.InternalDispose(false);
    }
    #endregion
    #region Properties

    /// <summary>
    /// Gets the font descriptor.
    /// </summary>
    public NOTFontDescriptor Descriptor
    {
      get { return m_FontDescriptor; }
    }

    /// <summary>
    /// Gets URL string used to access the raw data stream for this font.
    /// </summary>
    public string URL
    {
      get { return m_PhysicalFont.URL; }
    }

    internal bool HasSymbolCharSet
    {
      get { return m_Symbol; }
    }
    internal NPanoseNumber PanoseNumber
    {
      get { return m_PanoseNumber; }
    }
    /// <summary>
    /// False for symbol fonts, and false as soon as any character of the family name maps to glyph
    /// 0 in the face's own cmap.
    /// </summary>
    internal bool ValidToEmbedLegally
    {
      get
      {
        if (m_Symbol || m_CmapTable == null)
        {
          return false;
        }
        string familyName = m_FontDescriptor.m_FamilyName;
        for (int i = 0; i < familyName.Length; i++)
        {
          // Reached only for non-symbol faces; dereferences m_CmapTable, so it assumes a Unicode
          // subtable was found.
          if (m_CmapTable.GetGlyph(familyName[i]) == 0)
          {
            return false;
          }
        }
        return true;
      }
    }

    #endregion
    #region Methods

    internal NOTFont GetNOTFont(NOTFontService fontService)
    {
      // The weak target may already be collected, in which case a new NOTFont is created and the
      // reference replaced.
      NOTFont font = (m_NOTFontWeakReference != null) ? ((NOTFont)m_NOTFontWeakReference.Target) : null;
      if (font != null)
      {
        return font;
      }
      // GetStream reuses the one cached stream, so every NOTFont built here reads from the same
      // stream object.
      font = new NOTFont(fontService, this, GetStream());
      m_NOTFontWeakReference = new WeakReference(font);
      return font;
    }
    internal void ExtractSupportedCharSets()
    {
    }
    /// <summary>
    /// Disposes the instance.
    /// </summary>
    public void Dispose()
    {
      this.InternalDispose(true);
    }
    private void InternalDispose(bool disposing)
    {
      if (m_OTFontStream != null)
      {
        m_OTFontStream.Dispose();
        m_OTFontStream = null;
      }
      if (disposing)
      {
        GC.SuppressFinalize(this);
      }
    }
    /// <summary>
    /// Key combines family, variant and the head table's Created value, formatted invariantly so it
    /// does not vary with the current culture.
    /// </summary>
    private string GetThumbnailCacheFileName()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("FontThumbnail;");
      builder.Append(m_FontDescriptor.m_FamilyName);
      builder.Append(";");
      builder.Append(m_FontDescriptor.m_FontVariant.ToString());
      builder.Append(";");
      builder.Append(m_OTFullVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
      return builder.ToString();
    }
    private void CreateInstalledFontsCollectionProxyThumbnail()
    {
    }
    internal System.IO.Stream GetStream()
    {
      if (m_OTFontStream == null)
      {
        m_OTFontStream = m_PhysicalFont.OpenStream();
      }
      // Always rewinds to this face's offset table, since the stream may be shared and left at any
      // position by earlier reads.
      m_OTFontStream.Seek(m_OffsetTableOffset, System.IO.SeekOrigin.Begin);
      return m_OTFontStream;
    }
    #endregion
  }
}

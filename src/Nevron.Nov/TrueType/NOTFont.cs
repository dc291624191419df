/*
 * Opens one installed font face from its stream and keeps the parsed tables it needs for glyph
 * lookup, metrics, positioning and substitution. Most tables are taken from the FontFileReader at
 * construction, the cmap and the symbol flag come from the installed font, and a few helpers are
 * built only on first use. Methods that move the shared reader or run the font program lock the
 * font object. The font program also locks the owning service's shared index buffer, which
 * NOTFontBase makes reachable.
 */
using System;
using System.IO;

using Nevron.Nov.Internal;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.TrueType
{
  /// <summary>
  /// Represents instance of a single physical font face contained within a font file that has already been installed in
  /// the <see cref="NOTInstalledFontsMap"/> owned by a <see cref="NOTFontService"/> instance.
  /// </summary>
  public class NOTFont : NOTFontBase
  {
    #region Internal Fields
    internal NOTInstalledFont      m_InstalledFont;
		internal FontFileReader        m_FontTable;
		internal CmapSubtable          m_CmapTable;
		internal ValueMapSubtable      m_KernTable;
		internal HorizontalMetricsTable2 m_OS2Table;
		internal HorizontalMetricsTable m_PostTable;
		internal HorizontalHeaderTable m_HorzHeaderTable;
		internal OS2Table              m_MaxProfileTable;
		internal int                   m_MaxProfileMemory;
		internal bool                  m_FontIsSymbol;
		internal LookupBuilder         m_VerticalHeaderTable;
		internal LookupBuilder2        m_VerticalMetricsTable;
		internal KerningTable          m_VerticalMetricsTableAccessor;
		internal KerningTable          m_HorizontalMetricsTableAccessor;
		internal CmapBuilder           m_ZTableAccessor;
		/// <summary>
		/// Built once by GlyphLoaderAllocationList from the maximum profile and the font program;
		/// it stays null until then.
		/// </summary>
		private TextLayoutState        m_GlyphLoaderAllocationList;
		
    #endregion
    #region Constructors

    /// <summary>
    /// Constructor that creates a new NOTFont instance from the specified font service, installed font and stream.
    /// </summary>
    /// <param name="fontService"></param>
    /// <param name="installedFont"></param>
    /// <param name="stream"></param>
    public NOTFont(NOTFontService fontService, NOTInstalledFont installedFont, Stream stream) : base(fontService)
    {
      m_InstalledFont = installedFont;
      // When the font is created through the installed font, this stream has already been
      // positioned at the face's offset table.
      FontFileReader table = new FontFileReader(stream);
      m_FontTable = table;
      m_KernTable = table.m_ValueMapTable;
      m_OS2Table = table.m_HorzMetricsTable2;
      m_PostTable = table.m_HorzMetricsTable;
      m_HorzHeaderTable = table.m_HorzHeaderTable;
      m_MaxProfileTable = table.m_OS2Table;
      // The cmap comes from the installed font, which may hold a remapping subtable for symbol
      // fonts, so it is not read again here.
      m_CmapTable = m_InstalledFont.m_CmapTable;
      m_FontIsSymbol = m_InstalledFont.m_Symbol;
      GposTable gposTable = table.m_GposTable;
      // GPOS and GSUB are optional; when a table is absent, its builder field stays null and
      // readers must check for that.
      if (gposTable != null)
      {
        m_VerticalHeaderTable = new LookupBuilder();
        m_VerticalHeaderTable.LoadTables(gposTable);
      }
      GsubTable gsubTable = table.m_GsubTable;
      if (gsubTable != null)
      {
        m_VerticalMetricsTable = new LookupBuilder2();
        m_VerticalMetricsTable.LoadTables(gsubTable);
      }
      var kernData = table.m_TableFactory.m_KernTable;
      if (kernData != null)
      {
        m_HorizontalMetricsTableAccessor = new KerningTable(kernData, 0);
      }
      var metricsData = table.m_TableFactory.m_HmtxTable;
      m_VerticalMetricsTableAccessor = new KerningTable(metricsData, 0);
      m_MaxProfileMemory = table.m_MaxProfileMemory;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Built on first access from the reader's table factory and reused afterwards; this getter
    /// takes no lock.
    /// </summary>
    internal CmapBuilder ZTableAccessor
    {
      get
      {
        if (m_ZTableAccessor == null)
        {
          m_ZTableAccessor = new CmapBuilder(m_FontTable.m_TableFactory.m_ZTableLocator);
        }
        return m_ZTableAccessor;
      }
    }
    /// <summary>
    /// Both maps come from m_KernTable and are null when the font has none.
    /// </summary>
    internal DataStructures.NMap<uint, short> FirstCmap
    {
      get
      {
        if (m_KernTable == null)
        {
          return null;
        }
        return m_KernTable.PrimaryMap;
      }
    }
    internal DataStructures.NMap<uint, short> LastCmap
    {
      get
      {
        if (m_KernTable == null)
        {
          return null;
        }
        return m_KernTable.SecondaryMap;
      }
    }
    internal TextLayoutState GlyphLoaderAllocationList
    {
      get
      {
        // Builds the layout state under a lock on this font; the null test runs before the lock is
        // taken.
        if (m_GlyphLoaderAllocationList == null)
        {
          NOTFont font = this;
          System.Threading.Monitor.Enter(font);
          try
          {
            MaximumProfileTable maxProfile = m_FontTable.m_MaxProfileTable;
            TextLayoutState layoutState = new TextLayoutState();
            // A missing maximum profile gives zero storage and zero twilight points.
            ushort maxStorage = maxProfile != null ? maxProfile.MaxStorage : (ushort)0;
            int maxTwilightPoints;
            if (maxProfile != null)
            {
              maxTwilightPoints = maxProfile.MaxTwilightPoints;
            }
            else
            {
              maxTwilightPoints = 0;
            }
            layoutState.Initialize(maxStorage, maxTwilightPoints);
            RawDataTable programTable = m_FontTable.m_FontProgramTable;
            if (programTable != null)
            {
              // The index buffer belongs to the service and is shared by every font it loads, so
              // it stays locked for the whole run of the font program.
              IndexBuffer buffer = m_FontInstance.m_JrFsGlpfList;
              IndexBuffer sync = buffer;
              System.Threading.Monitor.Enter(sync);
              try
              {
                // Before the program runs, the buffer is reset to the profile's maximum stack
                // depth, or to 0 when there is no profile.
                m_FontInstance.m_JrFsGlpfList.ResetWithCapacity(maxProfile != null ? maxProfile.MaxStackDepth : 0);
                try
                {
                  // Runs the font program over the new state, with the shared buffer as its stack.
                  // Any exception the program throws is discarded, so the state is still stored
                  // when the program fails part way.
                  BytecodeInterpreter.Execute(null, layoutState, buffer.Items, ref buffer.Count, programTable.RawData, 0);
                }
                catch (Exception)
                {
                }
              }
              finally
              {
                System.Threading.Monitor.Exit(sync);
              }
            }
            m_GlyphLoaderAllocationList = layoutState;
          }
          finally
          {
            System.Threading.Monitor.Exit(font);
          }
        }
        return m_GlyphLoaderAllocationList;
      }
    }
    internal string FaceName
    {
      get { return m_InstalledFont.m_FontDescriptor.m_FamilyName; }
    }
    internal ENFontVariant FaceStyle
    {
      get { return m_InstalledFont.m_FontDescriptor.m_FontVariant; }
    }

    #endregion
    #region Methods
    internal void AllocateOutlineDataBuffer(DataStructures.NMap<int, object> streamerAtoms, bool needThumbnails, out byte[] buffer, out int size)
    {
      NOTFont font = this;
      System.Threading.Monitor.Enter(font);
      try
      {
        SfntFontWriter writer = new SfntFontWriter();
        // Serialises the font's tables through an SfntFontWriter while holding the font lock, and
        // returns the buffer and its size as separate outputs.
        writer.WriteTables(this, streamerAtoms, needThumbnails);
        writer.ToBytes(out buffer, out size);
      }
      finally
      {
        System.Threading.Monitor.Exit(font);
      }
    }
    internal byte[] GetOTFontData()
    {
      NOTFont font = this;
      System.Threading.Monitor.Enter(font);
      try
      {
        // The reader's offset is shared state, so it is rewound and read in full under the font
        // lock; the entire reader length comes back as one array.
        BufferedStreamReader reader = m_FontTable;
        reader.Offset = 0;
        return reader.ReadBytes((int)reader.Length);
      }
      finally
      {
        System.Threading.Monitor.Exit(font);
      }
    }
    internal ushort GetGlyphIndex(char characterCode)
    {
      return m_CmapTable.GetGlyph(characterCode);
    }
    internal void GetGlyphIndexArray(char[] characters, ushort[] indices)
    {
      // The range is inclusive, from 0 to Length - 1, so the whole character array is mapped.
      m_CmapTable.GetGlyphs(characters, indices, new NRangeI(0, characters.Length - 1), 0);
    }
    internal double GetHeightScaleFactor(NOTFont oldFont)
    {
      HorizontalHeaderTable oldHorzHeader = oldFont.m_HorzHeaderTable;
      HorizontalHeaderTable horzHeader = this.m_HorzHeaderTable;
      HeaderTable oldHead = oldFont.m_FontTable.m_HeadTable;
      HeaderTable head = this.m_FontTable.m_HeadTable;
      double oldExtent = oldHorzHeader.XMaxExtent;
      double extent = horzHeader.XMaxExtent;
      // Computes extent × old Flags divided by old extent × Flags, then clamps the result to the
      // range 0.7 to 1.3. For example, extents of 2000 and 1000 with equal Flags give 2.0, which
      // is returned as 1.3.
      double scale = (double)(extent * oldHead.Flags) / (double)(oldExtent * head.Flags);
      if (scale > 1.3)
      {
        return 1.3;
      }
      if (scale < 0.7)
      {
        return 0.7;
      }
      return scale;
    }

    #endregion
  }

  /// <summary>
  /// This class represents the base for the public API of the font engine.
  /// </summary>
  public abstract class NOTFontBase
  {
	  /// <summary>
	  /// Set only by the constructor; NOTFont uses it to reach the service's shared index buffer.
	  /// </summary>
	  internal NOTFontService m_FontInstance;	// reference to the owning font service

	  /// <summary>
	  /// Default constructor.
	  /// </summary>
    /// <param name="fontService"></param>
    public NOTFontBase(NOTFontService fontService)
    {
      m_FontInstance = fontService;
    }
  }
}

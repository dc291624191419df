/*
 * Keeps a reference to a single glyph run, passed in at construction.
 */
namespace Nevron.Nov.Internal
{
  internal class GlyphRunHolder
  {
    #region Constructors

    internal GlyphRunHolder(Nevron.Nov.TrueType.NGlyphRun glyphRun)
    {
      this.glyphRun = glyphRun;
    }

    #endregion

    #region Fields

    private Nevron.Nov.TrueType.NGlyphRun glyphRun;

    #endregion
  }
}

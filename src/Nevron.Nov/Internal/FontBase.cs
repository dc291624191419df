/*
 * Base for font sources; each subclass fills the shared physical font field in its constructor.
 */
namespace Nevron.Nov.Internal
{
  internal abstract class FontBase
  {
    #region Constructors

    public FontBase()
    {
    }

    #endregion

    #region Fields

    internal Nevron.Nov.TrueType.NOTPhysicalFont PhysicalFont;

    #endregion
  }
}

namespace Nevron.Nov.Internal
{
  internal class MemoryFont : FontBase
  {
    #region Constructors

    /// <summary>
    /// Builds the physical font from font data already held in memory.
    /// </summary>
    public MemoryFont(byte[] data)
    {
      PhysicalFont = new Nevron.Nov.TrueType.NOTMemoryInstalledFont(data);
    }

    #endregion
  }
}

/*
 * Wraps a font file on disk as a physical font, which opens the file for reading through a
 * callback that is given the path.
 */
using System.IO;

namespace Nevron.Nov.Internal
{
  internal class FileFont : FontBase
  {
    #region Constructors

    public FileFont(string fileName)
    {
      PhysicalFont = new Nevron.Nov.TrueType.NOTFileInstalledFont(fileName, new FunctionResult<Stream, string>((string path) =>
      {
        return File.OpenRead(path);
      }));
    }

    #endregion
  }
}

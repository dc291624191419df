/*
 * Builds the TrueType font service from a list of installed font file paths and creates FontFace
 * objects on request. Each path becomes an installed-font entry holding a delegate that opens the
 * file by name with File.OpenRead. Both creation methods key the lookup with the service
 * resolution and wrap the resolved metrics in a new FontFace, which shapes a space each time.
 */
using System.IO;
using Nevron.Nov;
using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;
using Nevron.Nov.TrueType;

namespace Nevron.Internal
{
	public class FontService
	{
		internal double Resolution;

		internal Nevron.Nov.TrueType.NOTFontService TrueTypeService;

		public FontService(double resolution, string[] installedFonts)
		{
			this.Resolution = resolution;
			int num = installedFonts.Length;
			NList<NOTPhysicalFont> nList = new NList<NOTPhysicalFont>(num);
			for (int i = 0; i < num; i++)
			{
				nList.Add(new NOTFileInstalledFont(installedFonts[i], (string fileName) => File.OpenRead(fileName)));
			}
			this.TrueTypeService = new NOTFontService(nList);
		}

		internal FontFace CreateFontFace(string name, double size, TaskState variant, SwitchFlags rasterizationMode)
		{
			FontKey fontKey = new FontKey(name, size, this.Resolution, (ENFontVariant)variant, (ENFontRasterizationMode)rasterizationMode);
			return new FontFace(this.TrueTypeService.ugj(fontKey));
		}

		/// <summary>
		/// Converts the size with s * 72 / Resolution before building the key, e.g. 16 at a
		/// resolution of 96 becomes 12. The mode is narrowed to ushort before the enum cast.
		/// </summary>
		public static object CreateFace(object obj, string n, double s, int v, int r)
		{
			FontService fontService = (FontService)obj;
			s = s * 72.0 / fontService.Resolution;
			FontKey fontKey = new FontKey(n, s, fontService.Resolution, (ENFontVariant)v, (ENFontRasterizationMode)(ushort)r);
			return new FontFace(fontService.TrueTypeService.ugj(fontKey));
		}
	}
}

/*
 * Keeps a fixed lookup from known font faces and variants to their PANOSE classification numbers,
 * built in the table constructor and shared through a static instance. FindPanose scans that array
 * by face name and variant and hands back the stored number, or null when the pair is absent.
 * FontEntry only carries the three values, and the raw bytes are converted to an NPanoseNumber
 * when each entry is constructed, so lookups do no parsing.
 */
using System;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// One row of the table: a face name, its style variant, and the PANOSE number for that exact
	/// combination.
	/// </summary>
	internal struct FontEntry
	{
		internal string FaceName;
		internal Nevron.Nov.Graphics.ENFontVariant Variant;
		internal Nevron.Nov.Graphics.NPanoseNumber Panose;

		public FontEntry(string faceName, Nevron.Nov.Graphics.ENFontVariant variant, byte[] panose)
		{
			FaceName = faceName;
			Variant = variant;
			// The byte array is converted here, at table construction, rather than on each lookup.
			Panose = new Nevron.Nov.Graphics.NPanoseNumber(panose);
		}
	}

	internal class FontPanoseTable
	{
		private FontEntry[] entries;

		/// <summary>
		/// Each variant of a face is its own row, so a face offers only the styles listed here;
		/// Impact, for example, has a Regular row only.
		/// </summary>
		internal FontPanoseTable()
		{
			entries = new FontEntry[]
				{
					new FontEntry("Andale Mono", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 5, 9, 0, 0, 0, 0, 0, 4}),
					new FontEntry("Arial", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 6, 4, 2, 2, 2, 2, 2, 4}),
					new FontEntry("Arial", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 11, 7, 4, 2, 2, 2, 2, 2, 4}),
					new FontEntry("Arial", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 11, 7, 4, 2, 2, 2, 9, 2, 4}),
					new FontEntry("Arial", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 11, 6, 4, 2, 2, 2, 9, 2, 4}),
					new FontEntry("Arial Black", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 10, 4, 2, 1, 2, 2, 2, 4}),
					new FontEntry("Comic Sans MS", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {3, 15, 7, 2, 3, 3, 2, 2, 2, 4}),
					new FontEntry("Comic Sans MS", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {3, 15, 9, 2, 3, 3, 2, 2, 2, 4}),
					new FontEntry("Courier New", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 7, 3, 9, 2, 2, 5, 2, 4, 4}),
					new FontEntry("Courier New", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 7, 6, 9, 2, 2, 5, 2, 4, 4}),
					new FontEntry("Courier New", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 7, 6, 9, 2, 2, 5, 9, 4, 4}),
					new FontEntry("Courier New", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 7, 4, 9, 2, 2, 5, 9, 4, 4}),
					new FontEntry("Georgia", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 4, 5, 2, 5, 4, 5, 2, 3, 3}),
					new FontEntry("Georgia", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 4, 8, 2, 5, 4, 5, 2, 2, 3}),
					new FontEntry("Georgia", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 4, 5, 2, 5, 4, 5, 9, 3, 3}),
					new FontEntry("Georgia", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 4, 8, 2, 5, 4, 5, 9, 2, 3}),
					new FontEntry("Impact", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 8, 6, 3, 9, 2, 5, 2, 4}),
					new FontEntry("Times New Roman", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 2, 6, 3, 5, 4, 5, 2, 3, 4}),
					new FontEntry("Times New Roman", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 2, 8, 3, 7, 5, 5, 2, 3, 4}),
					new FontEntry("Times New Roman", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 2, 7, 3, 6, 5, 5, 9, 3, 4}),
					new FontEntry("Times New Roman", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 2, 5, 3, 5, 4, 5, 9, 3, 4}),
					new FontEntry("Trebuchet MS", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 6, 3, 2, 2, 2, 2, 2, 4}),
					new FontEntry("Trebuchet MS", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 11, 7, 3, 2, 2, 2, 2, 2, 4}),
					new FontEntry("Trebuchet MS", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 11, 7, 3, 2, 2, 2, 9, 2, 4}),
					new FontEntry("Trebuchet MS", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 11, 6, 3, 2, 2, 2, 9, 2, 4}),
					new FontEntry("Verdana", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {2, 11, 6, 4, 3, 5, 4, 4, 2, 4}),
					new FontEntry("Verdana", Nevron.Nov.Graphics.ENFontVariant.Bold,
						new byte[] {2, 11, 8, 4, 3, 5, 4, 4, 2, 4}),
					new FontEntry("Verdana", Nevron.Nov.Graphics.ENFontVariant.Italic,
						new byte[] {2, 11, 6, 4, 3, 5, 4, 11, 2, 4}),
					new FontEntry("Verdana", Nevron.Nov.Graphics.ENFontVariant.BoldItalic,
						new byte[] {2, 11, 8, 4, 3, 5, 4, 11, 2, 4}),
					new FontEntry("Webdings", Nevron.Nov.Graphics.ENFontVariant.Regular,
						new byte[] {5, 3, 1, 2, 1, 5, 9, 6, 7, 3}),
				};
		}

		/// <summary>
		/// Returns the first row whose variant matches exactly and whose face name matches by
		/// ordinal comparison ignoring case. The whole name must match, so "arial" finds the Arial
		/// rows but never Arial Black. There is no fallback to another variant: asking for Impact
		/// Bold returns null, and callers must handle that.
		/// </summary>
		internal Nevron.Nov.Graphics.NPanoseNumber FindPanose(string faceName, Nevron.Nov.Graphics.ENFontVariant variant)
		{
			FontEntry[] allEntries = entries;
			foreach(FontEntry entry in allEntries)
			{
				if (entry.Variant == variant && entry.FaceName.Equals (faceName, System.StringComparison.OrdinalIgnoreCase))
				{
					return entry.Panose;
				}
			}

			return null;
		}

		/// <summary>
		/// Built during type initialization and used as the shared table; constructing another
		/// instance builds a separate array of the same rows.
		/// </summary>
		internal static FontPanoseTable Instance = new FontPanoseTable ();
	}
}

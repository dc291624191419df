/*
 * Holds a font rasterization mode together with an enabled switch and options, and answers
 * questions about the mode by testing its flag bits.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	// Gluph generator parameters
	internal struct RasterizationSettings
	{
		public ENFontRasterizationMode Mode;
		public bool IsEnabled;
		public ChoiceKind Options;

		public RasterizationSettings(ENFontRasterizationMode mode, bool isEnabled, ChoiceKind options)
		{
			Mode = mode;
			IsEnabled = isEnabled;
			Options = options;
		}

		public bool UsesHinting
		{
			get { return HasHintingFlag(Mode); }
		}

		public bool UsesSubpixel
		{
			get { return HasSubpixelFlag(Mode); }
		}

		public bool IsAliased
		{
			get { return Mode == ENFontRasterizationMode.Aliased; }
		}

		public bool UsesGrayscale
		{
			// Value 6 tests bits 2 and 4; HasSubpixelFlag tests 3 << 3, bits 8 and 16;
			// HasHintingFlag tests bits 1, 4 and 16. A mode of 20 therefore reports all three,
			// while IsAliased needs an exact match.
			get { return ((Mode & (ENFontRasterizationMode)6) != 0); }
		}

		internal static bool HasSubpixelFlag(ENFontRasterizationMode mode)
		{
			return ((mode & (ENFontRasterizationMode)(3 << 3))
				!= (ENFontRasterizationMode)0);
		}

		internal static bool HasHintingFlag(ENFontRasterizationMode mode)
		{
			return ((mode & ((ENFontRasterizationMode)1 | (ENFontRasterizationMode)4 | (ENFontRasterizationMode)16))
				!= (ENFontRasterizationMode)0);
		}
	}
}

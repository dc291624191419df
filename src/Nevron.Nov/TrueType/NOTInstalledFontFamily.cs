/*
 * Holds the installed fonts of one family name in four variant slots: regular, bold, italic and
 * bold italic. NOTInstalledFontsMap fills and clears the slots through SetInstalledFont and reads
 * them through the lookup methods. Any slot may be null. Lookups either return the requested slot
 * as it is or walk a fixed order of the other slots.
 */
using System;

using Nevron.Nov.Graphics;

namespace Nevron.Nov.TrueType
{
	public class NOTInstalledFontFamily
	{
		#region Constructors

		internal NOTInstalledFontFamily(string fontFamily)
		{
			familyName = fontFamily;
			// ToLower uses the current culture, and the fonts map lowercases its keys the same
			// way, so the two must keep matching.
			lowerCaseName = fontFamily.ToLower();
		}

		#endregion

		#region Properties

		internal bool IsEmpty
		{
			get
			{
				// The fonts map checks this after clearing a slot, to decide whether to drop this
				// family from its array.
				return regularFont == null && boldFont == null && italicFont == null && boldItalicFont == null;
			}
		}

		#endregion

		#region Methods

		public NOTInstalledFont GetInstalledFont(ENFontVariant variant)
		{
			switch (variant)
			{
				case ENFontVariant.Regular:
					return regularFont;

				case ENFontVariant.Bold:
					return boldFont;

				case ENFontVariant.Italic:
					return italicFont;

				case ENFontVariant.BoldItalic:
					return boldItalicFont;

				// Variants outside the four known values read the regular slot instead of failing.
				default:
					return regularFont;
			}
		}
		/// <summary>
		/// Tries the requested slot first, then the nearest style: Bold and Italic try bold italic
		/// before regular, and BoldItalic tries bold, then italic. Every known variant ends by
		/// trying all four slots, so null comes back only when the family is empty.
		/// </summary>
		public NOTInstalledFont GetInstalledFontWithFallback(ENFontVariant variant)
		{
			switch (variant)
			{
				case ENFontVariant.Regular:
					if (regularFont != null)
						return regularFont;
					if (boldFont != null)
						return boldFont;
					if (italicFont != null)
						return italicFont;
					return boldItalicFont;

				case ENFontVariant.Bold:
					if (boldFont != null)
						return boldFont;
					if (boldItalicFont != null)
						return boldItalicFont;
					if (regularFont != null)
						return regularFont;
					return italicFont;

				case ENFontVariant.Italic:
					if (italicFont != null)
						return italicFont;
					if (boldItalicFont != null)
						return boldItalicFont;
					if (regularFont != null)
						return regularFont;
					return boldFont;

				case ENFontVariant.BoldItalic:
					if (boldItalicFont != null)
						return boldItalicFont;
					if (boldFont != null)
						return boldFont;
					if (italicFont != null)
						return italicFont;
					return regularFont;

				default:
					return regularFont;
			}
		}

		internal bool HasVariant(ENFontVariant variant)
		{
			switch (variant)
			{
				case ENFontVariant.Regular:
					return regularFont != null;

				case ENFontVariant.Bold:
					return boldFont != null;

				case ENFontVariant.Italic:
					return italicFont != null;

				case ENFontVariant.BoldItalic:
					return boldItalicFont != null;

				default:
					break;
			}
			return false;
		}
		internal void SetInstalledFont(ENFontVariant variant, NOTInstalledFont installedFont)
		{
			switch (variant)
			{
				case ENFontVariant.Regular:
					regularFont = installedFont;
					break;

				case ENFontVariant.Bold:
					boldFont = installedFont;
					break;

				case ENFontVariant.Italic:
					italicFont = installedFont;
					break;

				case ENFontVariant.BoldItalic:
					boldItalicFont = installedFont;
					break;

				// An unknown variant stores nothing.
				default:
					break;
			}
		}

		#endregion

		#region Fields

		internal readonly string familyName;
		internal readonly string lowerCaseName;

		internal NOTInstalledFont regularFont;
		internal NOTInstalledFont boldFont;
		internal NOTInstalledFont italicFont;
		internal NOTInstalledFont boldItalicFont;

		#endregion
	}
}

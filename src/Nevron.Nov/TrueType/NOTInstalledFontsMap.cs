/*
 * Indexes outline-capable installed fonts two ways. One is a flat list in install order, used for
 * URL, panose and per-character searches. The other is a map from a lowercased family name to an
 * array of families whose names differ only in letter case. Installing adds to both and fills one
 * variant slot; uninstalling clears a slot and drops families left empty. Name lookups go through
 * the map, then fall back to the family's variant order, the nearest panose value, and finally a
 * default font chosen at construction.
 */
using System;
using System.Collections.Generic;

using Nevron.Nov.DataStructures;
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;

namespace Nevron.Nov.TrueType
{
	public class NOTInstalledFontsMap
	{
		#region Constructors

		internal NOTInstalledFontsMap(NList<NOTInstalledFont> systemFonts)
		{
			installedFonts = new NList<NOTInstalledFont>();
			familyMap = new NMap<string, NOTInstalledFontFamily[]>();

			int count = systemFonts.Count;
			NOTInstalledFont[] fonts = systemFonts.Storage;
			for (int i = 0; i < count; i++)
			{
				NOTInstalledFont font = fonts[i];
				if (font.CanOutline)
					InstallFont(font);
			}

			// defaultFont is still null during this call, so when Arial is absent and no panose
			// match is found, the call returns null and the first system font is used instead.
			NOTInstalledFont fallbackFont = FindInstalledFontWithFallback(new NOTFontDescriptor("Arial", ENFontVariant.Regular));
			if (fallbackFont == null)
				fallbackFont = systemFonts[0];//put the first (installed) font
			defaultFont = fallbackFont;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets an array with the names off all font families in the font map.
		/// </summary>
		public string[] FontFamilies
		{
			get
			{
				NList<string> familyList = new NList<string>();
				// Only the list scan is locked; sorting and filtering work on the local list.
				lock (this)
				{
					int count = installedFonts.Count;
					NOTInstalledFont[] fonts = installedFonts.Storage;
					for (int i = 0; i < count; i++)
					{
						// Names come from each font's Files record, not from the descriptor used
						// as the map key, and null or empty names are skipped.
						string familyName = fonts[i].Files.m_FamilyName;
						if (familyName != null && familyName.Length > 0)
							familyList.Add(familyName);
					}
				}

				//sort
				familyList.Sort();

				//remove duplicates
				for (int i = familyList.Count - 1; i >= 1; i--)
				{
					// Drops a name equal to its predecessor, using a case-sensitive comparison.
					// The loop runs backwards so that RemoveAt does not shift entries not yet
					// visited.
					if (familyList[i] == familyList[i - 1])
						familyList.RemoveAt(i);
				}

				CharCategory[] charCategories = UnicodeData.Global.CharCategories;
				CharCategory validCharCategories = (CharCategory.L | CharCategory.N);
				// Removes any name containing a character that is not an ASCII letter, digit,
				// space, '-' or '_' and whose Unicode category has neither the L nor the N flag.
				// The name is dropped at the first such character.
				for (int i = familyList.Count - 1; i >= 0; i--)
				{
					string str = familyList[i];
					int count = str.Length;
					for (int n = 0; n < count; n++)
					{
						char testChar = str[n];
						CharCategory cc = charCategories[testChar];

						if (testChar >= 'A' && testChar <= 'Z')
							continue;

						if (testChar >= 'a' && testChar <= 'z')
							continue;

						if (testChar == ' ')
							continue;

						if (testChar >= '0' && testChar <= '9')
							continue;

						switch (testChar)
						{
							case '-':
							case '_':
								continue;
						}

						if ((cc & validCharCategories) == 0)
						{
							NTrace.WriteLine("Font Family [" + familyList[i] + "] removed.");

							familyList.RemoveAt(i);
							break;
						}
					}
				}

				//bring it in public range
				return familyList.ToArray();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Installs the specified font.
		/// </summary>
		/// <param name="font">The font to install.</param>
		public void InstallFont(NOTPhysicalFont font)
		{
			lock (this)
			{
				// Installs every face under one lock; the single-font overload skips faces that
				// cannot outline and faces already present.
				NOTInstalledFont[] installedFonts = font.InstalledFonts;
				for (int i = 0; i < installedFonts.Length; i++)
				{
					InstallFont(installedFonts[i]);
				}
			}
		}

		/// <summary>
		/// Installs the specified font.
		/// </summary>
		/// <param name="installedFont">The font to install.</param>
		public void InstallFont(NOTInstalledFont installedFont)
		{
			NOTFontDescriptor fontDescriptor = installedFont.Descriptor;
			// The duplicate test reads only the first family stored under the lowercased name. A
			// face is therefore skipped when that family already fills this variant, even if its
			// spelling differs in case.
			if (!installedFont.CanOutline || this.IsFontInstalled(fontDescriptor))
				return;

			installedFonts.Add(installedFont);

			string effectiveFamilyName = fontDescriptor.m_FamilyName.ToLower();

			NOTInstalledFontFamily family = null;
			NOTInstalledFontFamily[] families;
			if (familyMap.TryGet(effectiveFamilyName, out families))
			{
				//search for exact match
				int length = families.Length;
				for (int i = 0; i < length; i++)
				{
					// Within one lowercased key, families are told apart by exact, case-sensitive
					// name.
					if (families[i].familyName == fontDescriptor.m_FamilyName)
					{
						family = families[i];
						break;
					}
				}

				if (family == null)
				{
					family = new NOTInstalledFontFamily(fontDescriptor.m_FamilyName);

					// Arrays are replaced rather than resized. For example, installing "Arial" and
					// then "ARIAL" leaves two families under the key "arial".
					NOTInstalledFontFamily[] newFamilies = new NOTInstalledFontFamily[length + 1];
					Array.Copy(families, newFamilies, length);
					newFamilies[length] = family;

					familyMap[effectiveFamilyName] = newFamilies;
				}
			}
			else
			{
				family = new NOTInstalledFontFamily(fontDescriptor.m_FamilyName);
				familyMap.Add(effectiveFamilyName, new NOTInstalledFontFamily[] {family});
			}

			// Overwrites any face already held in that slot.
			family.SetInstalledFont(fontDescriptor.m_FontVariant, installedFont);
		}

		/// <summary>
		/// Uninstalls the specified font.
		/// </summary>
		/// <param name="installedFont">The font to uninstall.</param>
		public void UninstallFont(NOTInstalledFont installedFont)
		{
			this.UninstallFont(installedFont.Descriptor);
		}
		/// <summary>
		/// Uninstalls the specified font.
		/// </summary>
		/// <param name="fontDescriptor">The font to uninstall.</param>
		public void UninstallFont(NOTFontDescriptor fontDescriptor)
		{
			lock (this)
			{
				string effectiveFamilyName = fontDescriptor.m_FamilyName.ToLower();
				NOTInstalledFontFamily[] families;
				if (familyMap.TryGet(effectiveFamilyName, out families))
				{
					NOTInstalledFont installedFont = null;
					int count = families.Length;
					for (int i = 0; i < count; i++)
					{
						NOTInstalledFontFamily installedFontFamily = families[i];
						// Only the family with the exact-case name is changed; other spellings
						// under the key are untouched.
						if (installedFontFamily.familyName == fontDescriptor.m_FamilyName)
						{
							installedFont = installedFontFamily.GetInstalledFont(fontDescriptor.m_FontVariant);
							installedFontFamily.SetInstalledFont(fontDescriptor.m_FontVariant, null);

							if (installedFontFamily.IsEmpty)
							{
								// An emptied family is cut from the array, but the key stays in
								// the map even when the array becomes empty.
								families = (NOTInstalledFontFamily[])ArrayHelper.RemoveElementAt(typeof(NOTInstalledFontFamily), families, i);
								familyMap[effectiveFamilyName] = families;
							}

							break;
						}
					}

					installedFonts.Remove(installedFont);
				}
			}
		}

		/// <summary>
		/// Determines whether the specified font is installed or not.
		/// </summary>
		/// <param name="fontDescriptor">The font descriptor of the font to check.</param>
		/// <returns>true if the specified font is installed, false otherwise.</returns>
		public bool IsFontInstalled(NOTFontDescriptor fontDescriptor)
		{
			return this.FindInstalledFont(fontDescriptor) != null;
		}
		/// <summary>
		/// Determines whether the specified font family is installed or not.
		/// </summary>
		/// <param name="fontFamily">The name of the font family.</param>
		/// <param name="caseSensitive">Indicates whether the match will be case sensitive.</param>
		/// <returns>true if the specified font family is installed, false otherwise.</returns>
		public bool IsFontFamilyInstalled(string fontFamily, bool caseSensitive)
		{
			return this.GetFontFamily(fontFamily, caseSensitive) != null;
		}
		/// <summary>
		/// Gets the specified NOTInstalledFontFamily
		/// </summary>
		/// <param name="fontFamily">The name of the font family to get.</param>
		/// <param name="caseSensitive">Indicates whether the match will be case sensitive.</param>
		/// <returns></returns>
		public NOTInstalledFontFamily GetFontFamily(string fontFamily, bool caseSensitive)
		{
			string effectiveFamilyName = fontFamily.ToLower();
			NOTInstalledFontFamily[] families;
			if (!familyMap.TryGet(effectiveFamilyName, out families))
				return null;

			if (!caseSensitive)
				return families.Length > 0 ? families[0] : null;

			int length = families.Length;
			for (int i = 0; i < length; i++)
			{
				NOTInstalledFontFamily installedFontFamily = families[i];
				// Case-sensitive mode needs an exact match, so "arial" finds nothing when only
				// "Arial" is installed.
				if (installedFontFamily.familyName == fontFamily)
					return installedFontFamily;
			}

			return null;
		}

		internal void Refresh()
		{
		}
		internal NOTInstalledFont FindInstalledFont(NOTFontDescriptor fontDescriptor)
		{
			lock (this)
			{
				string effectiveFamilyName = fontDescriptor.m_FamilyName.ToLower();
				NOTInstalledFontFamily[] families;
				if (familyMap.TryGet(effectiveFamilyName, out families))
				{
					int count = families.Length;
					for (int i = 0; i < count; i++)
					{
						NOTInstalledFontFamily installedFontFamily = families[i];
						// Every family in the array was created from a name whose lowercase form
						// is this key, so the first entry always matches. Only its slot for the
						// exact variant is read, with no fallback.
						if (installedFontFamily.lowerCaseName == effectiveFamilyName)
							return installedFontFamily.GetInstalledFont(fontDescriptor.m_FontVariant);
					}
				}

				return null;
			}
		}

		internal NOTInstalledFont FindInstalledFontWithFallback(NOTFontDescriptor fontDescriptor)
		{
			lock (this)
			{
				string effectiveFamilyName = fontDescriptor.m_FamilyName.ToLower();
				NOTInstalledFontFamily[] families;
				if (familyMap.TryGet(effectiveFamilyName, out families))
				{
					int count = families.Length;
					for (int i = 0; i < count; i++)
					{
						NOTInstalledFontFamily installedFontFamily = families[i];
						if (installedFontFamily.lowerCaseName == effectiveFamilyName)
							return installedFontFamily.GetInstalledFontWithFallback(fontDescriptor.m_FontVariant);
					}
				}

				// Reached when the name is unknown or its array is empty. The panose table
				// supplies a reference value for the name and variant, the nearest installed font
				// is taken, and failing that the default font is returned.
				NPanoseNumber referenceMatch = FontPanoseTable.Instance.FindPanose(fontDescriptor.m_FamilyName, fontDescriptor.m_FontVariant);
				if (referenceMatch != null)
				{
					NOTInstalledFont closestPanoseFont = this.FindClosestPanoseFont(referenceMatch);
					if (closestPanoseFont != null)
						return closestPanoseFont;
				}
				return defaultFont;

			}
		}

		internal NOTInstalledFont FindInstalledFontByUrl(string url)
		{
			lock (this)
			{
				int count = installedFonts.Count;
				NOTInstalledFont[] fonts = installedFonts.Storage;
				for (int i = 0; i < count; i++)
				{
					NOTInstalledFont installedFont = fonts[i];
					// URLs are compared ordinally, ignoring case; a miss returns the default font,
					// not null.
					if (String.Equals(installedFont.URL, url, StringComparison.OrdinalIgnoreCase))
						return installedFont;
				}
				return defaultFont;
			}
		}

		internal bool ContainsAllFamilies(NList<string> familyList, ENFontVariant variant)
		{
			lock (this)
			{
				int count = familyList.Count;
				string[] list = familyList.Storage;
				// One descriptor is reused with only its family name changed. Each name needs the
				// exact variant, and an empty list yields true.
				NOTFontDescriptor fd;
				fd.m_FontVariant = variant;

				for (int i = 0; i < count; i++)
				{
					fd.m_FamilyName = list[i];
					if (!this.IsFontInstalled(fd))
						return false;
				}

				return true;
			}
		}

		internal NOTInstalledFont FindClosestPanoseFont(NPanoseNumber referenceMatch)
		{
			lock (this)
			{
				int count = installedFonts.Count;
				if (count == 0)
					return null;

				// Picks the font whose PanoseNormalizedDistance is closest to this value, keeping
				// the earlier font on ties and stopping at an exact match. For example, a
				// reference of 100 against fonts at 130, 90 and 95 gives distances of 30, 10 and
				// 5, so the third font wins.
				long referenceNormalizedDistance = referenceMatch.ReadValue(CacheLimits.Default);
				NOTInstalledFont[] fonts = installedFonts.Storage;
				NOTInstalledFont referenceFont = fonts[0];
				long referenceDistance = Math.Abs(referenceFont.PanoseNormalizedDistance - referenceNormalizedDistance);

				for (int i = 1; i < count; i++)
				{
					NOTInstalledFont currentInstalledFont = fonts[i];
					long currentDistance = Math.Abs(currentInstalledFont.PanoseNormalizedDistance - referenceNormalizedDistance);
					if (currentDistance < referenceDistance)
					{
						referenceFont = currentInstalledFont;
						referenceDistance = currentDistance;
						if (referenceDistance == 0)
							break;
					}
				}
				return referenceFont;
			}
		}

		internal bool HasCharacter(Char c)
		{
			lock (this)
			{
				int count = installedFonts.Count;
				NOTInstalledFont[] fonts = installedFonts.Storage;
				for (int i = 0; i < count; i++)
				{
					NOTInstalledFont installedFont = fonts[i];

					CmapSubtable charMap = installedFont.CharMap;
					// A glyph index of 0 counts as missing.
					if (charMap != null && charMap.GetGlyph(c) != 0)
						return true;
				}

				return false;
			}
		}
		internal NOTInstalledFont FindFontForCharacter(NOTFont referenceFont, char c)
		{
			lock (this)
			{
				long refW = referenceFont.CurrentFace.PanoseNormalizedDistance;
				long prevDistance = 0;

				int count = installedFonts.Count;
				NOTInstalledFont[] fonts = installedFonts.Storage;
				NOTInstalledFont matchedFont = null;

				// Pass 0 considers only non-symbol fonts. Pass 1 considers symbol fonts, and runs
				// only when no non-symbol font maps the character.
				for (int j = 0; j < 2; j++)
				{
					for (int i = 0; i < count; i++)
					{
						NOTInstalledFont installedFont = fonts[i];
						if (j == 0)
						{
							if (installedFont.IsSymbol)
								continue;
						}
						else
						{
							if (!installedFont.IsSymbol)
								continue;
						}

						CmapSubtable charMap = installedFont.CharMap;
						if (charMap != null && charMap.GetGlyph(c) != 0)
						{
							long currDistance = Math.Abs(installedFont.PanoseNormalizedDistance - refW);
							// Keeps the glyph-bearing font whose panose value is nearest to the
							// reference face. For example, with a reference of 50, fonts at 40 and
							// 58 give distances of 10 and 8, so the second is kept. The null test
							// admits the first candidate, since prevDistance starts at 0.
							if (matchedFont == null || currDistance < prevDistance)
							{
								matchedFont = installedFont;
								prevDistance = currDistance;
							}
						}
					}
					if (matchedFont != null)
						return matchedFont;
				}

				return matchedFont;
			}
		}

		#endregion

		#region Fields

		internal NOTInstalledFont defaultFont;
		internal NList<NOTInstalledFont> installedFonts;
		/// <summary>
		/// Keyed by the lowercased family name; each array holds one family per exact-case spelling
		/// and may be empty after uninstalls.
		/// </summary>
		internal NMap<string, NOTInstalledFontFamily[]> familyMap;

		#endregion
	}
}

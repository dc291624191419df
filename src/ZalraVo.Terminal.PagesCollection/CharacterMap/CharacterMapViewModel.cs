/*
 * Backs the character picker. It lists installed font families, exposes the characters the
 * selected font maps to glyphs, and tracks the chosen character and its numeric code. Only the
 * symbol-taking constructor seeds the font and character from an incoming message and creates both
 * commands. With the parameterless constructor, both command properties return null. Select
 * broadcasts the chosen symbol through the default messenger, and cancel broadcasts a null
 * message.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.Models;

namespace ZalraVo.Terminal.PagesCollection.CharacterMap
{
    public class CharacterMapViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        #region Model

        private List<FontFamily> _fontFamilies;
        private FontFamily _selectedFont;
        private char? _selectedCharacter;
        private IEnumerable<char> _charactersCollection;

        #endregion

        public CharacterMapViewModel()
        {
        }

        public CharacterMapViewModel(SymbolObjectMessage symbol)
            : this()
        {
            SelectedFont = symbol.FontFamily;
            SelectedCharacter = symbol.Character;
            // SelectedFont's getter falls back to Arial and never returns null, so in practice
            // this test only depends on a character having been chosen.
            _selectSymbolCommand = new DelegateCommand(OnSelectSymbol, () =>
            {
                return SelectedFont != null &&
                       SelectedCharacter != null;
            });
            _cancelCommand = new DelegateCommand(OnCancel);
        }

        public List<FontFamily> FontFamilies
        {
            get
            {
                // The list is built once and cached. It is rebuilt only while the cache is null or
                // empty.
                if (_fontFamilies == null || _fontFamilies.Count < 1)
                {
                    var exceptFontNames = new List<string>
                    {
                        "Global Monospace",
                        "Global Sans Serif",
                        "Global Serif",
                        "Global User Interface"
                    };

                    // Font families whose Source matches one of the composite "Global …" names are
                    // dropped, leaving the installed families.
                    _fontFamilies = Fonts.SystemFontFamilies
                        .Where(family => !exceptFontNames.Contains(family.Source))
                        .ToList();
                }
                return _fontFamilies;
            }
        }

        public FontFamily SelectedFont
        {
            get
            {
                if (_selectedFont == null)
                {
                    // The Arial default is created lazily and raises no change notification.
                    _selectedFont = new FontFamily("Arial");
                }
                return _selectedFont;
            }
            set
            {
                // CharactersCollection is derived from the font, so a real change also has to
                // refresh it.
                if (_selectedFont != value)
                {
                    _selectedFont = value;
                    RaisePropertyChanged(() => SelectedFont);
                    RaisePropertyChanged(() => CharactersCollection);
                }
            }
        }

        public char? SelectedCharacter
        {
            get
            {
                return _selectedCharacter;
            }
            set
            {
                // There is no equality check, so every assignment raises both notifications,
                // including an assignment of the same value.
                _selectedCharacter = value;
                RaisePropertyChanged(() => SelectedCharacter);
                RaisePropertyChanged(() => CharacterCode);
            }
        }

        /// <summary>
        /// For example, 'A' gives 65 and a null character gives null.
        /// </summary>
        public int? CharacterCode => SelectedCharacter != null ? (int?)SelectedCharacter : null;

        public IEnumerable<char> CharactersCollection
        {
            get
            {
                // The list is recomputed on every read rather than cached, so each binding refresh
                // rescans the font.
                _charactersCollection = GetCharactersByFontFamily(SelectedFont);
                return _charactersCollection;
            }
        }

        private IEnumerable<char> GetCharactersByFontFamily(FontFamily fontFamily)
        {
            List<char> charList = new List<char>();
            var typefaces = fontFamily?.GetTypefaces();
            if (typefaces != null)
            {
                foreach (Typeface tf in typefaces)
                {
                    GlyphTypeface gt;
                    // This can fail for a face, leaving gt null, so that face is skipped.
                    tf.TryGetGlyphTypeface(out gt);

                    if (gt != null)
                    {
                        // The map keys are code points. Values above 65535, such as 128512
                        // (0x1F600), cannot fit in a char and are omitted.
                        foreach (int code in gt.CharacterToGlyphMap.Keys)
                        {
                            int maxChars = 65535;
                            if (code <= maxChars)
                            {
                                charList.Add((char)code);
                            }
                        }
                        // Only the first face that yields a glyph typeface is read. Other faces of
                        // the family are ignored.
                        break;
                    }
                }
            }

            // The result is an empty list when the family is null or no face yields a glyph
            // typeface.
            return charList;
        }

        private DelegateCommand _selectSymbolCommand;

        public DelegateCommand SelectSymbolCommand
        {
            get { return _selectSymbolCommand; }
        }

        /// <summary>
        /// This reads SelectedCharacter.Value and depends on the command's can-execute check having
        /// required a character.
        /// </summary>
        private void OnSelectSymbol()
        {
            // Send symbol over all the application
            Messenger.Default.Send<SymbolObjectMessage>(new SymbolObjectMessage
            {
                Character = SelectedCharacter.Value,
                FontFamily = SelectedFont
            });
        }

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        private void OnCancel()
        {
            // A null message is sent in place of a symbol to signal cancellation.
            Messenger.Default.Send<SymbolObjectMessage>(null);
        }
    }
}

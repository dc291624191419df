/*
 * Backs the parameter tab of a symbol shape: its time, price value, font and character code,
 * stored in the ISymbolParameters model. The price uses the same cached-text pattern as the other
 * tabs. A command opens a character map dialog seeded with the current font and character. The
 * font and character are updated only when a SymbolObjectMessage arrives through the default
 * messenger, which OnSymbolSelected applies.
 */
using System.Windows.Media;
using DevExpress.Mvvm;
using System;
using System.Globalization;
using System.Windows;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.Models;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public class ParametersSymbolTabViewModel : TabContentViewModel
    {
        private string _valueStr;
        private DelegateCommand _openSelectWindowCommand;

        public ISymbolParameters Properties => Model as ISymbolParameters;

        public ParametersSymbolTabViewModel(ISymbolParameters model) : base(model)
        {
            _openSelectWindowCommand = new DelegateCommand(OnOpenSelectWindow);
            // Registers this instance for SymbolObjectMessage on the default messenger, so every
            // such message sent while it is registered rewrites this symbol's font and character.
            Messenger.Default.Register<SymbolObjectMessage>(this, OnSymbolSelected);
        }

        private void OnSymbolSelected(SymbolObjectMessage symbol)
        {
            // Null messages are ignored. Otherwise the font is set before the character, and each
            // setter writes its own model field.
            if (symbol != null)
            {
                FontFamily = symbol.FontFamily;
                Character = symbol.Character;
            }
        }

        public DateTime Time
        {
            get => Properties.Time;
            set
            {
                Properties.Time = value;
                RaisePropertyChanged(nameof(Time));

            }
        }

        public string ValueStr
        {
            // Cached on first read. A price of 1.2 prints as "1.2" in invariant culture;
            // unparsable input is kept as text without changing Value.
            get => _valueStr ?? (_valueStr = Value.ToString("0." + new string('#', 339), CultureInfo.InvariantCulture));
            set
            {
                _valueStr = value;
                if (double.TryParse(_valueStr, NumberStyles.Any, CultureInfo.InvariantCulture, out var val))
                {
                    Value = val;
                }

                RaisePropertyChanged(nameof(ValueStr));
            }
        }

        public double Value
        {
            get => Properties.Value;
            set
            {
                Properties.Value = value;
            }
        }

        public FontFamily FontFamily
        {
            // A new WPF FontFamily is built from the stored name on every read. The setter stores
            // the family's Source string back into the same field.
            get => new FontFamily(Properties.FontFamilyName);
            set
            {
                Properties.FontFamilyName = value.Source;
                RaisePropertyChanged(nameof(FontFamily));
            }
        }

        public string FontFamilyName
        {
            get => Properties.FontFamilyName;
            set
            {
                Properties.FontFamilyName = value;
                RaisePropertyChanged(nameof(FontFamilyName));
            }
        }

        public char Character
        {
            // Reads the stored code through Convert.ToChar. The setter stores the char back as the
            // code.
            get => Convert.ToChar(Properties.SymbolCode);
            set
            {
                Properties.SymbolCode = value;
                RaisePropertyChanged(nameof(Character));
            }
        }

        public DelegateCommand OpenSelectWindowCommand => _openSelectWindowCommand;

        private void OnOpenSelectWindow()
        {
            // The dialog gets a message holding the current font and character as its starting
            // selection. ShowDialog blocks until the window closes. Its result is not read here;
            // changes come back only through OnSymbolSelected.
            var symbolWindow = new CharacterMap.CharacterMapView(new CharacterMap.CharacterMapViewModel(new SymbolObjectMessage { FontFamily = FontFamily, Character = Character }));
            symbolWindow.ShowDialog();
        }
    }
}

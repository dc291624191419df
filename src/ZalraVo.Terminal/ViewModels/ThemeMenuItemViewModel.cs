/*
 * Models one entry of a theme menu: its localized display text and whether it is the active theme.
 * CreateCollection builds one item per theme in ThemeConfig.Themes and marks the one whose name
 * matches the configured current theme. ThemeInCurrent is looked up again on every read, so
 * UpdateLanguage must be called after a language change for bindings to refresh it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using ZalraVo.Terminal.PagesCollection.Annotations;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ViewModels
{
    public class ThemeMenuItemViewModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        private string _themeName;

        /// <summary>
        /// ThemeName serves as the lookup key in the "Strings" dictionary.
        /// </summary>
        public string ThemeInCurrent => LocalizeDictionary.GetLocalizedString("Strings", ThemeName, null);
        /// <summary>
        /// No change notification is raised here, so the name should be set before the item is
        /// bound.
        /// </summary>
        public string ThemeName { get => _themeName; set => _themeName = value; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The notification fires on every assignment, even when the value is unchanged.
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public void UpdateLanguage()
        {
            OnPropertyChanged(nameof(ThemeInCurrent));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static ObservableCollection<ThemeMenuItemViewModel> CreateCollection()
        {
            var list = new ObservableCollection<ThemeMenuItemViewModel>();

            foreach (Theme themeItem in ThemeConfig.Themes)
            {
                list.Add(new ThemeMenuItemViewModel
                {
                    ThemeName = themeItem.ThemeName,
                    IsSelected = Config.Instance.ThemeConfig.CurrentThemeName == themeItem.ThemeName
                });
            }

            return list;
        }
    }
}

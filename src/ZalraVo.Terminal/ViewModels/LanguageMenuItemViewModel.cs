/*
 * Describes one language choice in a menu, with its display name looked up under the LanguageName
 * key of the Strings resource, once in the item's own culture and once in the active culture. Only
 * IsSelected and UpdateLanguage raise change notifications.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZalraVo.Terminal.PagesCollection.Annotations;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ViewModels
{
    public class LanguageMenuItemViewModel : INotifyPropertyChanged
    {
        private string _culture;
        private bool _isSelected;
        private string _languageCode;
        private string _languageName;

        public string LanguageInNative
        {
            get
            {
                // Culture must hold a valid culture name or the CultureInfo constructor throws;
                // this value does not depend on the active culture.
                var cultureInfo = new CultureInfo(this.Culture);
                return LocalizeDictionary.GetLocalizedString("Strings", LanguageName, cultureInfo);
            }
        }

        public string LanguageInCurrent
        {
            get
            {
                // A null culture makes the lookup follow the dictionary's current culture, so this
                // text goes stale after a switch until UpdateLanguage runs.
                return LocalizeDictionary.GetLocalizedString("Strings", LanguageName, null);
            }
        }

        public string LanguageName
        {
            get => _languageName;

            set => _languageName = value;
        }
        public string LanguageCode
        {
            get => _languageCode;

            set => _languageCode = value;
        }

        public string Culture
        {
            get => _culture;

            set => _culture = value;
        }

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }

        }

        /// <summary>
        /// Call after changing the active culture so bindings re-read LanguageInCurrent.
        /// </summary>
        public void UpdateLanguage()
        {
            OnPropertyChanged("LanguageInCurrent");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]  string propertyName = null)
        {
            // The null check skips raising when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.Interfaces;
using ViewModelBase = ZalraVo.Terminal.Misc.ViewModels.ViewModelBase;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// The economic calendar's countries, each with a check box; OK stores the checked codes in
    /// the news settings, in the order of the list.
    /// </summary>
    public class CalendarCountriesViewModel : ViewModelBase
    {
        public event Action<bool> CloseAction;

        public CalendarCountriesViewModel(IController controller)
        {
            // A fresh news config holds every country the calendar knows, the settings the chosen ones.
            var chosen = Config.Instance.NewsConfig.CalendarCountryCodes;
            Countries = new ObservableCollection<CalendarCountryViewModel>(new NewsConfig().CalendarCountryCodes
                .Distinct()
                .Select(c => new CalendarCountryViewModel(c, chosen.Contains(c)))
                .OrderBy(c => c.Name));

            ShowAllCommand = new DelegateCommand(() => SetAll(true));
            HideAllCommand = new DelegateCommand(() => SetAll(false));
            OkCommand = new DelegateCommand(OnOk);
        }

        public ObservableCollection<CalendarCountryViewModel> Countries { get; private set; }

        public DelegateCommand ShowAllCommand { get; private set; }
        public DelegateCommand HideAllCommand { get; private set; }
        public DelegateCommand OkCommand { get; private set; }

        public void Reset()
        {
            CloseAction = null;
        }

        private void SetAll(bool isChecked)
        {
            foreach (var country in Countries)
                country.IsChecked = isChecked;
        }

        private void OnOk()
        {
            Config.Instance.NewsConfig.CalendarCountryCodes = Countries.Where(c => c.IsChecked).Select(c => c.Code).ToList();
            CloseAction?.Invoke(true);
        }
    }

    public class CalendarCountryViewModel : ViewModelBase
    {
        private bool _isChecked;

        public CalendarCountryViewModel(string code, bool isChecked)
        {
            Code = code;
            Name = GetCountryName(code);
            _isChecked = isChecked;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// The calendar's own codes (EMU, UK) are no ISO regions and show as they are.
        /// </summary>
        private static string GetCountryName(string code)
        {
            try
            {
                return new RegionInfo(code).DisplayName;
            }
            catch (ArgumentException)
            {
                return code;
            }
        }
    }
}

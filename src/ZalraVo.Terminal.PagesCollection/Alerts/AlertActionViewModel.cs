/*
 * Wraps one alert action with its display text and a checked flag that a bound check box can
 * toggle.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public class AlertActionViewModel : ViewModelBase
    {
        private bool _isChecked;

        public AlertActionViewModel(AlertActions action, string displayText, bool isChecked)
        {
            Action = action;
            DisplayText = displayText;
            IsChecked = isChecked;
        }

        public AlertActions Action { get; }

        public string DisplayText { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Equal values return early, so only a real change raises notification; the
                // constructor also goes through this setter, so constructing with true raises one
                // notification and with false raises none.
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
            }
        }
    }
}

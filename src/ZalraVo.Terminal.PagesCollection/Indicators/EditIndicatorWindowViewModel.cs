/*
 * Backs the dialog that edits an indicator window's fixed minimum and maximum, each exposed as an
 * on/off flag plus an invariant-culture string for the text boxes. The string setters parse into
 * the model, and while a bound is switched off its string getter restores the value the dialog
 * opened with. The IDataErrorInfo indexer reports an error while minimum exceeds maximum, and it
 * re-raises the opposite field so both fields show and clear the error together. The validation
 * commands record binding errors per field, and Save raises SaveChanges for the view to close.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Mvvm;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class EditIndicatorWindowViewModel : ViewModelBase<IndicatorWindow>, IErrorInfo, IDataErrorInfo
    {
        public EditIndicatorWindowViewModel(IndicatorWindow window) : base(window)
        {
            // The title is the localized prefix followed directly by the window id, with no
            // separator added.
            Title = LocalizeDictionary.GetLocalizedString("Strings", "indicatorWindow") + window.WindowId;

            // These are captured before any edit so a bound that is switched off can fall back to
            // its starting value.
            _initialMinimumValue = window.FixedMinimum;
            _initialMaximumValue = window.FixedMaximum;

            // Save is allowed only while neither text box reports a binding error; the min/max
            // comparison in the indexer does not feed this check.
            _saveCommand = new DelegateCommand(OnSaveCommand, () => !_maximumHasError && !_minimumHasError);

            _validateFixedMaximumCommand = new DelegateCommand<ValidationErrorEventArgs>(OnValidateFixedMaximumCommand, (e) => true);

            _validateFixedMinimumCommand = new DelegateCommand<ValidationErrorEventArgs>(OnValidateFixedMinimumCommand, (e) => true);
        }

        public string Title { get; set; }

        public bool IsFixedMinimumValueEnabled
        {
            get { return Model.IsFixedMinimumEnabled; }
            set
            {
                Model.IsFixedMinimumEnabled = value;
                // Raising the string property makes the binding read its getter again, which
                // resets the value when the flag was just cleared.
                RaisePropertyChanged(nameof(FixedMinimumStringValue));
                RaisePropertyChanged(nameof(IsFixedMinimumValueEnabled));
            }
        }

        public string FixedMinimumStringValue
        {
            get
            {
                if (!IsFixedMinimumValueEnabled)
                {
                    // Reading the string while disabled writes the initial value back into the
                    // model. For example, opened with 5, typed 8, then unchecked: the model
                    // returns to 5.
                    FixedMinimumValue = _initialMinimumValue;
                }
                return FixedMinimumValue.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // A string that fails to parse leaves result at 0, so 0 is stored.
                // NumberStyles.Any accepts signs, thousands separators and a currency symbol, with
                // '.' as the decimal point.
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result);
                FixedMinimumValue = result;
                RaisePropertyChanged(nameof(FixedMinimumStringValue));
            }
        }
        public decimal FixedMinimumValue
        {
            get { return Model.FixedMinimum; }
            set { Model.FixedMinimum = value; }
        }

        public bool IsFixedMaximumValueEnabled
        {
            get { return Model.IsFixedMaximumEnabled; }
            set
            {
                Model.IsFixedMaximumEnabled = value;
                RaisePropertyChanged(nameof(FixedMaximumStringValue));
                RaisePropertyChanged(nameof(IsFixedMaximumValueEnabled));
            }
        }

        public string FixedMaximumStringValue
        {
            get
            {
                if (!IsFixedMaximumValueEnabled)
                {
                    // Same fallback as the minimum: while disabled, the maximum reverts to its
                    // value at construction.
                    FixedMaximumValue = _initialMaximumValue;
                }
                return FixedMaximumValue.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result);
                FixedMaximumValue = result;
                RaisePropertyChanged(nameof(FixedMaximumStringValue));
            }
        }
        public decimal FixedMaximumValue
        {
            get { return Model.FixedMaximum; }
            set { Model.FixedMaximum = value; }
        }

        private bool _maximumHasError = false;

        private bool _minimumHasError = false;


        private decimal _initialMinimumValue;

        private decimal _initialMaximumValue;

        public event EventHandler SaveChanges;

        private DelegateCommand<ValidationErrorEventArgs> _validateFixedMaximumCommand;
        private DelegateCommand<ValidationErrorEventArgs> _validateFixedMinimumCommand;

        public DelegateCommand<ValidationErrorEventArgs> ValidateFixedMaximumCommand => _validateFixedMaximumCommand;

        public DelegateCommand<ValidationErrorEventArgs> ValidateFixedMinimumCommand => _validateFixedMinimumCommand;

        public void OnValidateFixedMaximumCommand(ValidationErrorEventArgs args)
        {
            // Only the latest error state of the source element is kept, so a corrected entry
            // clears the flag on the next validation event.
            if (args?.Source is DependencyObject depObj)
                _maximumHasError = Validation.GetHasError(depObj);
        }
        public void OnValidateFixedMinimumCommand(ValidationErrorEventArgs args)
        {
            if (args?.Source is DependencyObject depObj)
                _minimumHasError = Validation.GetHasError(depObj);
        }

        private readonly DelegateCommand _saveCommand;

        public DelegateCommand SaveCommand => _saveCommand;

        private void OnSaveCommand()
        {
            SaveChanges?.Invoke(this, EventArgs.Empty);
        }

        public bool HasError { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Returns null when the named property is valid. Only the two string properties are
        /// checked; any other name yields null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                switch (columnName)
                {
                    case nameof(FixedMinimumStringValue):
                        if (FixedMinimumValue > FixedMaximumValue)
                        {
                            result = LocalizeDictionary.GetLocalizedString("Strings", "minGreaterMaxMessage");
                            _isMinGreater = true;
                        }
                        // When min exceeds max, now or at the last check, the maximum field is
                        // re-raised so its binding validates again, and _stopMinUpdate stops that
                        // nested check from re-raising the minimum. Example: min 10, max 5 flags
                        // both fields; setting max to 20 then validates clean, re-raises min, and
                        // _isMinGreater clears once 10 <= 20.
                        if (!_stopMaxUpdate && _isMinGreater)
                        {
                            _stopMinUpdate = true;
                            RaisePropertyChanged(nameof(FixedMaximumStringValue));
                            if (FixedMinimumValue <= FixedMaximumValue)
                                _isMinGreater = false;
                            _stopMinUpdate = false;
                        }
                        break;
                    case nameof(FixedMaximumStringValue):
                        if (FixedMinimumValue > FixedMaximumValue)
                        {
                            result = LocalizeDictionary.GetLocalizedString("Strings", "minGreaterMaxMessage");
                            _isMinGreater = true;
                        }
                        // Mirror of the minimum branch, with _stopMaxUpdate blocking the bounce
                        // back.
                        if (!_stopMinUpdate && _isMinGreater)
                        {
                            _stopMaxUpdate = true;
                            RaisePropertyChanged(nameof(FixedMinimumStringValue));
                            if (FixedMinimumValue <= FixedMaximumValue)
                                _isMinGreater = false;
                            _stopMaxUpdate = false;
                        }
                        break;
                }
                return result;
            }
        }

        private bool _stopMaxUpdate;
        private bool _stopMinUpdate;
        /// <summary>
        /// Set while min exceeds max, and cleared only after a re-check finds min &lt;= max, so the
        /// field not just edited is refreshed too.
        /// </summary>
        private bool _isMinGreater;
    }
}

/*
 * A modal WPF window asks the user for a single value and uses itself as its binding source,
 * validating the value through IDataErrorInfo. The caller sets Prompt and AvailableValues before
 * showing it, then reads SelectedValue once DialogResult is known. Reading the indexer runs
 * validation and updates IsValueValid as a side effect. OK asks for confirmation when the value is
 * already in AvailableValues, while Cancel closes with a false result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for InputDialog.xaml
    /// </summary>
    public partial class InputDialog : Window, INotifyPropertyChanged, IDataErrorInfo
    {
        private string _selectedValue;
        private bool _isValueValid;

        public InputDialog()
        {
            InitializeComponent();

            // Binding to itself lets the XAML reach Prompt, SelectedValue and IsValueValid
            // directly.
            DataContext = this;
        }

        public string Prompt { get; set; }
        /// <summary>
        /// This must be set before OK is clicked, because btnOk_Click calls Contains on it and a
        /// null sequence throws there.
        /// </summary>
        public IEnumerable<string> AvailableValues { get; set; }
        public string SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                _selectedValue = value;
                OnPropertyChanged();
            }
        }

        public bool IsValueValid
        {
            get
            {
                return _isValueValid;
            }
            set
            {
                _isValueValid = value;
                OnPropertyChanged();
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // If the value matches an existing one, for example "Report1" already in
            // AvailableValues, a Yes/No warning appears. No returns and keeps the dialog open, and
            // Yes falls through to close with success.
            if (AvailableValues.Contains(SelectedValue))
            {
                var caption = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "confirmSaveAs");
                if (MessageBox.Show($"{SelectedValue} {WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "alreadyExists")}{Environment.NewLine}{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "replaceIt")}", caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return;
            }

            DialogResult = true;
            Close();
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Returns the error text for the named property, or null if it passes. Error always
        /// returns null, so no object-level error is reported.
        /// </summary>
        public string this[string columnName] => Validate(columnName);

        public string Error { get { return null; } }

        string Validate(string propertyName)
        {
            // This is reset to true on every call, so any property other than SelectedValue counts
            // as valid. Each assignment also raises PropertyChanged.
            IsValueValid = true;

            string error = null;
            switch (propertyName)
            {
                case "SelectedValue":
                    if (string.IsNullOrEmpty(SelectedValue))
                    {
                        error = "Value should be greater than 0.";
                        IsValueValid = false;
                    }
                    else if (SelectedValue.Length > 70)
                    {
                        // Lengths from 1 to 70 pass, and 71 or more fail.
                        error = "Value should be less than 70.";
                        IsValueValid = false;
                    }
                    break;
            }

            return error;
        }

        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller nothing was chosen, although SelectedValue may still
            // hold typed text.
            DialogResult = false;
            Close();
        }
    }
}

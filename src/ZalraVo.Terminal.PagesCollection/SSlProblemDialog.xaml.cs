/*
 * Modal WPF dialog that shows a message, caption and optional icon for an SSL problem and records
 * which of three choices the user made. Text, Caption and IconSource raise PropertyChanged, so
 * bindings pick up values set after InitializeComponent. Three lazily created commands each set
 * DialogResult and SelectedAction, then close the window. Callers read the ShowDialog result and
 * then SelectedAction to tell Proceed apart from ProceedForAllAlerts.
 */
using DevExpress.Mvvm;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for SSlProblemDialog.xaml
    /// </summary>
    public partial class SSlProblemDialog : Window, INotifyPropertyChanged
    {
        private string _text;
        private string _caption;
        private ImageSource _iconSource;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged();
            }
        }
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                OnPropertyChanged();
            }
        }
        public ImageSource IconSource
        {
            get { return _iconSource; }
            set
            {
                _iconSource = value;
                OnPropertyChanged();
            }
        }
        public SslProblemActions SelectedAction { get; private set; }

        public SSlProblemDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the setters below notify bindings
        /// that already exist; a null icon leaves IconSource null.
        /// </summary>
        public SSlProblemDialog(string text, string caption, Icon icon = null) : this()
        {
            Text = text;
            Caption = caption;
            if (icon != null)
                IconSource = icon.GetImageSource();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ICommand _proceedCommand;
        private ICommand _proceedForAllCommand;
        private ICommand _cancelCommand;

        /// <summary>
        /// Each command is created on first access and cached, so repeated reads or bindings get
        /// the same instance.
        /// </summary>
        public ICommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(OnProceedCommand));
        public ICommand ProceedForAllCommand => _proceedForAllCommand ?? (_proceedForAllCommand = new DelegateCommand(OnProceedForAllCommand));
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancelCommand));

        private void OnProceedCommand()
        {
            // Setting DialogResult only works on a window opened with ShowDialog. Both Proceed
            // paths return true, so callers must check SelectedAction to tell them apart.
            DialogResult = true;
            SelectedAction = SslProblemActions.Proceed;
            Close();
        }
        private void OnProceedForAllCommand()
        {
            DialogResult = true;
            SelectedAction = SslProblemActions.ProceedForAllAlerts;
            Close();
        }
        private void OnCancelCommand()
        {
            DialogResult = false;
            SelectedAction = SslProblemActions.Abort;
            Close();
        }
    }
}

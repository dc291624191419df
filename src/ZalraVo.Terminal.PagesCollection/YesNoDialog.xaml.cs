/*
 * Modal yes/no confirmation window showing text, a caption and an optional icon. Its properties
 * raise PropertyChanged, so bindings reflect values set in the constructor. The two lazily created
 * commands set DialogResult to true or false and close the window, which ends ShowDialog and
 * becomes its return value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for YesNoDialog.xaml
    /// </summary>
    public partial class YesNoDialog : Window, INotifyPropertyChanged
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

        public YesNoDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// this() runs InitializeComponent before the properties are set; the System.Drawing icon
        /// is converted to a WPF ImageSource only when one is given.
        /// </summary>
        public YesNoDialog(string text, string caption, Icon icon = null) : this()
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

        private ICommand _yesCommand;
        private ICommand _noCommand;

        /// <summary>
        /// Commands are built on first access and reused afterwards.
        /// </summary>
        public ICommand YesCommand => _yesCommand ?? (_yesCommand = new DelegateCommand(OnYesCommand));
        public ICommand NoCommand => _noCommand ?? (_noCommand = new DelegateCommand(OnNoCommand));

        /// <summary>
        /// Hides Window.ShowDialog with the same behaviour; the result is null if the window closes
        /// without either command, for example via the title bar.
        /// </summary>
        public new bool? ShowDialog()
        {
            return base.ShowDialog();
        }

        private void OnYesCommand()
        {
            DialogResult = true;
            Close();
        }
        private void OnNoCommand()
        {
            DialogResult = false;
            Close();
        }
    }
}

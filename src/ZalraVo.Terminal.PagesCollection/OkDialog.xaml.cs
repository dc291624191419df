/*
 * Shows a message text and caption with an optional icon, and closes when its OK command runs.
 * Text, Caption and IconSource raise change notifications so bindings update. The constructor with
 * arguments sets these properties, turns a System.Drawing.Icon into an ImageSource and can
 * override the window size.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using IconExtension = ZalraVo.Terminal.Misc.Extensions.IconExtension;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for OkDialog.xaml
    /// </summary>
    public partial class OkDialog : INotifyPropertyChanged
    {
        private string _text;
        private string _caption;
        private ImageSource _iconSource;
        private ICommand _okCommand;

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
                // IsIconVisible is computed from IconSource and has no setter, so its change has
                // to be raised here, or bindings to it would keep showing the old visibility.
                OnPropertyChanged(nameof(IsIconVisible));
            }
        }

        /// <summary>
        /// Stays false when the constructor gets a null icon, because IconSource is then never
        /// assigned.
        /// </summary>
        public bool IsIconVisible => IconSource != null;

        public OkDialog()
        {
            InitializeComponent();
        }

        public OkDialog(string text, string caption, System.Drawing.Icon icon = null, double? width = null, double? height = null) : this()
        {
            Text = text;
            Caption = caption;
            if (icon != null)
                IconSource = IconExtension.GetImageSource(icon);

            // A null width or height leaves that size as it already was, so callers can override
            // just one dimension.
            if (width.HasValue)
                OkDialogWindow.Width = width.Value;
            if (height.HasValue)
                OkDialogWindow.Height = height.Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Called from a setter with no argument, CallerMemberName fills in the name, so the
            // Text setter raises "Text".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ICommand OkCommand
        {
            get
            {
                // Built on first read and cached, so every later read returns the same command
                // instance.
                return _okCommand ?? (_okCommand = new DelegateCommand(OnOkCommand));
            }
        }

        public bool? ShowDialog()
        {
            return base.ShowDialog();
        }

        private void OnOkCommand()
        {
            Close();
        }
    }
}

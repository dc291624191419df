/*
 * A plain bindable menu entry: every setter stores its value and raises change for that property,
 * even when the value is the same. Children holds a submenu, and IsChecked is not tied to
 * IsCheckable here.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// One entry of a menu built in code; a null entry in a menu list stands for a separator.
    /// </summary>
    public class MenuItemViewModel : ViewModelBase
    {
        private string _title;
        private ICommand _command;
        private object _commandParameter;
        private bool _isCheckable;
        private bool _isChecked;
        /// <summary>
        /// Entries start enabled; the other flags start false.
        /// </summary>
        private bool _isEnabled = true;
        private string _inputGestureText;
        /// <summary>
        /// Null until assigned, so an entry without a submenu has no child list.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> _children;

        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged(nameof(Title)); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { _command = value; RaisePropertyChanged(nameof(Command)); }
        }

        public object CommandParameter
        {
            get { return _commandParameter; }
            set { _commandParameter = value; RaisePropertyChanged(nameof(CommandParameter)); }
        }

        public bool IsCheckable
        {
            get { return _isCheckable; }
            set { _isCheckable = value; RaisePropertyChanged(nameof(IsCheckable)); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            // Setting this does not check IsCheckable; only the stored value changes.
            set { _isChecked = value; RaisePropertyChanged(nameof(IsChecked)); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); }
        }

        public string InputGestureText
        {
            get { return _inputGestureText; }
            set { _inputGestureText = value; RaisePropertyChanged(nameof(InputGestureText)); }
        }

        public ObservableCollection<MenuItemViewModel> Children
        {
            get { return _children; }
            // Replacing the collection raises Children; adds and removes inside it are reported by
            // the collection itself.
            set { _children = value; RaisePropertyChanged(nameof(Children)); }
        }
    }
}

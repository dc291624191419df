/*
 * Turns a button into a save-file picker: attaching sets the button's command to one that opens a
 * save dialog seeded from FilePath and filtered by Filter, then writes the confirmed path back to
 * FilePath.
 */
using DevExpress.Mvvm;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WPFLocalizeExtension.Engine;
using Microsoft.Xaml.Behaviors;

namespace ZalraVo.Terminal.Misc.Behaviors
{
    public class SaveFileDialogBehavior : Behavior<Button>
    {
        /// <summary>
        /// Binds two-way and updates the source on every change, so a plain binding both seeds the
        /// dialog and receives the result.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(SaveFileDialogBehavior),
            new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        /// <summary>
        /// Read from the localization dictionary once, when the type initializes, so later language
        /// changes don't update it.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(SaveFileDialogBehavior),
            new FrameworkPropertyMetadata { DefaultValue = LocalizeDictionary.GetLocalizedString("Strings", "allFilesFilter") });

        private readonly DelegateCommand _cmd;

        public SaveFileDialogBehavior()
        {
            _cmd = new DelegateCommand(() => {
                string fileName, initialDirectory;
                try
                {
                    // Example: C:\out\report.csv gives folder C:\out and name report.csv.
                    initialDirectory = Path.GetDirectoryName(FilePath);
                    fileName = Path.GetFileName(FilePath);
                }
                catch
                {
                    // If the path can't be parsed, both fall back to the raw text.
                    initialDirectory = FilePath;
                    fileName = FilePath;
                }

                var dialog = new SaveFileDialog
                {
                    FileName = fileName,
                    InitialDirectory = initialDirectory,
                    RestoreDirectory = true,
                    Filter = Filter,
                    CheckFileExists = false
                };

                // Only an explicit true counts; cancel leaves FilePath unchanged.
                if (dialog.ShowDialog(Window.GetWindow(this)) == true)
                {
                    FilePath = dialog.FileName;
                }
            });
        }

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Command = _cmd;
        }
    }
}

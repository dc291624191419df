/*
 * Window that lists the processes using files the update needs and records whether the user chose
 * Retry, Close all or Cancel. The constructor turns each ProcessInfo into a MultipleAppItem, reads
 * AppName and AppIcon from appSettings, loads the icon into AppImage, and finally makes the window
 * its own DataContext so the XAML binds to these properties. The result starts as Cancel, and only
 * the Retry and Close-all handlers change it before closing, so closing the window any other way
 * leaves Cancel for the caller to read from Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Configuration;
using System.IO;
using log4net;
using ZalraVo.Update.UpdateAgent.ProcessHelpers;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// Interaction logic for MultipleAppRunningDialog.xaml
    /// </summary>
    public partial class MultipleAppRunningDialog : Window
    {
        #region Fields

        private readonly ILog _logger = LogManager.GetLogger(typeof (MultipleAppRunningDialog));
        private MultipleAppRunningEventArgs.UserAnswer _result;
        private readonly string _message = "The following applications are using files that need to be updated by this setup.\nYou can close them manually and click 'Retry' or let UpdateAgent do it by clicking 'Close all'.\nClick 'Cancel' to stop installation of the update.";

        #endregion

        #region Properties

        public string AppIcon { get; set; }

        public string AppName { get; set; }

        public List<MultipleAppItem> Processes { get; private set; }

        public string Message
        {
            get { return _message; }
        }

        public MultipleAppRunningEventArgs.UserAnswer Result
        {
            get { return _result; }
        }

        #endregion

        #region Constructors

        public MultipleAppRunningDialog()
        {
            InitializeComponent();
        }

        public MultipleAppRunningDialog(List<ProcessInfo> processes) : this()
        {
            // Passing a null list throws here, before any config is read.
            Processes = processes.Select(p => new MultipleAppItem(p)).ToList();
            _result = MultipleAppRunningEventArgs.UserAnswer.Cancel;

            try
            {
                // Read config
                AppName = ConfigurationManager.AppSettings["AppName"];
                AppIcon = ConfigurationManager.AppSettings["AppIcon"];
            }
            catch (Exception ex)
            {
                _logger.Error("Error reading config settings", ex);
            }

            try
            {
                // A missing or empty setting falls back to "app.ico", which is resolved against
                // the application's base directory rather than the working directory.
                if (string.IsNullOrEmpty(AppIcon))
                    AppIcon = "app.ico";

                if (!string.IsNullOrEmpty(AppIcon))
                {
                    string iconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppIcon);
                    var bi = new BitmapImage();
                    bi.BeginInit();
                    bi.UriSource = new Uri(iconPath, UriKind.Absolute);
                    // OnLoad reads the whole image during EndInit and releases the file, so a
                    // missing or unreadable icon fails inside this try, is logged, and leaves the
                    // dialog without an icon.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.EndInit();
                    AppImage.Source = bi;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Error loading app icon", ex);
            }

            // Set last because these properties raise no change notifications, so bindings must
            // first read them after they hold their final values.
            DataContext = this;
        }

        #endregion

        #region Button Click Handlers

        /// <summary>
        /// The choice is stored before Close so that Result already holds it when the caller
        /// resumes after the window closes.
        /// </summary>
        private void RetryButtonClick(object sender, RoutedEventArgs e)
        {
            _result = MultipleAppRunningEventArgs.UserAnswer.Retry;
            Close();
        }

        private void StopAllButtonClick(object sender, RoutedEventArgs e)
        {
            _result = MultipleAppRunningEventArgs.UserAnswer.StopAll;
            Close();
        }

        #endregion

    }
}

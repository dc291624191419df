/*
 * Turns the model's events into a single progress window that is shown, hidden and given message
 * text, with one progress bar reused for each phase (file comparison, download, unpacking,
 * copying). Each phase's start event calls Restart with that phase's maximum, and its later events
 * move the bar within that range.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// Shows the download and the installation as the model reports them. The model raises its
    /// events on worker threads, so every change goes through the dispatcher.
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow(Model model)
        {
            InitializeComponent();

            model.DownloadStarting += (sender, e) => Post(Show);
            model.ShowWindowBeforeUpdateStarting += (sender, e) => Post(Show);
            model.NoFilesDownloaded += (sender, e) => Post(Hide);
            model.DownloadCompleted += (sender, e) => Post(Hide);
            model.DownloadFailed += (sender, e) => Post(Hide);

            model.DisplayMessage += (sender, e) => Post(() => MessageText.Text = e.Value);
            model.FilePreparingStatusChanged += (sender, e) => Post(() => MessageText.Text = e.Value);
            model.InstallUpdateFailed += (sender, e) => Post(() => MessageText.Text = "The update could not be installed.");

            model.FileComparisionInitialized += (sender, e) => Post(() => Restart(e.Value));
            // Comparison progress sets the bar's value outright rather than adding to it.
            model.FileComparisionProgress += (sender, e) => Post(() => Progress.Value = e.Value);
            model.DownloadInitialized += (sender, e) => Post(() =>
            {
                MessageText.Text = string.Format("Downloading {0} files ({1})...", e.Files.Count, BytesPresenter.ToString(e.TotalSize));
                // During download the bar counts bytes: its maximum is the total size, and each
                // part event sets the absolute TotalPosition rather than an increment.
                Restart(e.TotalSize);
            });
            model.FilePartDownloaded += (sender, e) => Post(() => Progress.Value = e.TotalPosition);
            model.UnpackingFilesStarting += (sender, e) => Post(() => Restart(e.Value));
            // For unpacking and copying the bar counts files, so with a maximum of 3 each
            // completion adds one, taking the bar from 0 to 3.
            model.UnpackingFileCompleted += (sender, e) => Post(() => Progress.Value++);
            model.CopyFilesStarting += (sender, e) => Post(() => Restart(e.Value));
            model.CopyFileCompleted += (sender, e) => Post(() => Progress.Value++);
        }

        /// <summary>
        /// The agent runs until it is shut down, so closing the window only hides it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Every phase starts its bar empty at 0 with its own maximum, so values left from the
        /// previous phase never carry over.
        /// </summary>
        private void Restart(double maximum)
        {
            Progress.Maximum = maximum;
            Progress.Value = 0;
        }

        private void Post(Action action)
        {
            // BeginInvoke queues the action without waiting, so the model's thread is not blocked
            // and queued updates run later, one after another.
            Dispatcher.BeginInvoke(action);
        }
    }
}

/*
 * Lists indicators and their windows, and opens their edit dialogs on request through the default
 * DevExpress messenger. A notification named EditIndicator or EditIndicatorWindow that carries the
 * matching target opens a modal dialog owned by this window. The view model is updated only when
 * that dialog returns true. The messenger registration made in the constructor is removed when the
 * window closes.
 */
using System;
using System.Windows;
using ZalraVo.Terminal.Settings.Templates;
using DevExpress.Mvvm;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    /// <summary>
    /// Interaction logic for IndicatorsListView.xaml
    /// </summary>
    public partial class IndicatorsListView : Window
    {
        private IndicatorsListViewModel _vm;
        public IndicatorsListView(IndicatorsListViewModel vm)
        {
            InitializeComponent();
            _vm = vm;
            DataContext = vm;
            Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);
        }

        private void NotificationMessageReceived(NotificationMessage msg)
        {
            if (msg.Notification == "EditIndicator")
            {
                if (msg.Target is Settings.Templates.Indicator sIndicator)
                {
                    // The edit dialog gets a window collection built from the view model's current
                    // list of windows.
                    IndicatorWindows windows = new IndicatorWindows(_vm.GetIndicatorWindowsList());
                    EditIndicatorView editWindow = new EditIndicatorView(sIndicator, windows, false) { Owner = this };
                    editWindow.ShowDialog();
                    // DialogResult is null after a plain close, so only an explicit true counts as
                    // a save.
                    if (editWindow.DialogResult.HasValue && editWindow.DialogResult.Value)
                    {
                        _vm.UpdateIndicator(editWindow.Indicator);
                    }
                }
            }
            else if (msg.Notification == "EditIndicatorWindow")
            {
                if (msg.Target is IndicatorWindow window)
                {
                    EditIndicatorWindowView editWindow = new EditIndicatorWindowView(window) { Owner = this };
                    editWindow.ShowDialog();
                    if (editWindow.DialogResult.HasValue && editWindow.DialogResult.Value)
                    {
                        _vm.UpdateIndicatorWindow(editWindow.IndicatorWindow);
                    }
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stops delivery of notifications to this closed window.
            Messenger.Default.Unregister(this);
        }
    }
}

/*
 * Window that hosts the status view model for one bot, built from a server model and a bot id. The
 * view model is created and wired before InitializeComponent. Its close request closes the window,
 * and its change-bot request is passed on through this window's own ChangeBotEvent, with the
 * window as sender. When the window closes it detaches both handlers and disposes the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.Algo.Status
{
    /// <summary>
    /// Логика взаимодействия для AlgoBotStatusDialog.xaml
    /// </summary>
    public partial class AlgoBotStatusDialog : Window
    {
        public delegate void WindowChangeAlgoBotEventHandler(Window sender, IAlgoServerModel serverModel, IAlgoBot bot);


        private readonly AlgoBotStatusDialogViewModel _viewModel;

        public AlgoBotStatusDialog(IAlgoServerModel serverModel, string botId)
        {
            // Created, subscribed and set as DataContext before InitializeComponent, so the
            // markup's bindings find it as soon as they load.
            _viewModel = new AlgoBotStatusDialogViewModel(serverModel, botId);
            SubscribeViewModel(_viewModel);
            DataContext = _viewModel;

            InitializeComponent();
        }

        public event WindowChangeAlgoBotEventHandler ChangeBotEvent;

        private void SubscribeViewModel(AlgoBotStatusDialogViewModel viewModel)
        {
            viewModel.ChangeBotEvent += ViewModelOnChangeBotEvent;
            viewModel.CloseEvent += ViewModelOnCloseEvent;
        }

        private void UnsubscribeViewModel(AlgoBotStatusDialogViewModel viewModel)
        {
            viewModel.ChangeBotEvent -= ViewModelOnChangeBotEvent;
            viewModel.CloseEvent -= ViewModelOnCloseEvent;
        }

        private void ViewModelOnChangeBotEvent(IAlgoServerModel serverModel, IAlgoBot bot)
        {
            // Re-raised with this window as sender so listeners know which dialog asked for the
            // change.
            ChangeBotEvent?.Invoke(this, serverModel, bot);
        }

        private void ViewModelOnCloseEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            // Shown non-modally, owned by and centred on this window.
            new OkDialog(message, title)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.Show();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                // Handlers are detached before Dispose so no view-model event reaches a closing
                // window.
                UnsubscribeViewModel(_viewModel);
                _viewModel.Dispose();
            }
        }

        public object Key { get; set; }

        public void UpdateLanguage()
        {
            _viewModel?.UpdateLanguage();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    /// <summary>
    /// Edits one alert, local or server, on a tab of the alert editor. The model is edited in
    /// place; OK checks it and closes the editor with true, Cancel closes it with false.
    /// </summary>
    public class AlertEditorViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        private readonly IController _controller;
        private readonly string _currentProfileName;
        private List<FrameworkElement> _stockCharts;
        private OrderViewModel _selectedOrder;

        public event Action<bool> CloseAction;

        public event AlertModifyHandler TestAlertEvent;

        /// <summary>
        /// Raised with the chart of an indicator alert, or an empty name to clear the highlight.
        /// </summary>
        public event Action<string> ChartChangedInIndicatorAlertEvent;

        /// <summary>
        /// Returns the text shown by the price change minimum (true) or maximum (false) editor.
        /// </summary>
        public Func<bool, string> GetPriceChangeDisplayTextCallBack { get; set; }

        /// <summary>
        /// Owner of the messages this view model shows.
        /// </summary>
        public Window AlertWnd { get; set; }

        public Alert Model { get; }

        public bool IsLocalAlert => Model.IsLocalAlert;

        public bool Enable
        {
            get { return Model.Enable; }
            set
            {
                if (Model.Enable == value)
                    return;

                Model.Enable = value;
                RaisePropertyChanged(nameof(Enable));
            }
        }

        // The action check boxes each switch one flag of the model's actions.
        public bool IsSoundAction { get => Model.IsSoundAction; set => SetAction(AlertActions.Sound, value); }
        public bool IsFileAction { get => Model.IsFileAction; set => SetAction(AlertActions.File, value); }
        public bool IsNotificationAction { get => Model.IsNotificationAction; set => SetAction(AlertActions.Notification, value); }
        public bool IsPushNotificationAction { get => Model.IsPushNotificationAction; set => SetAction(AlertActions.PushNotification, value); }
        public bool IsTelegramNotificationAction { get => Model.IsTelegramNotificationAction; set => SetAction(AlertActions.TelegramNotification, value); }
        public bool IsMailNotificationAction { get => Model.IsMailNotificationAction; set => SetAction(AlertActions.MailNotification, value); }

        /// <summary>
        /// The account's orders and positions as the editor opened; the first order grid shows
        /// the pending ones only.
        /// </summary>
        public List<OrderViewModel> Orders { get; }

        /// <summary>
        /// The order the alert watches: picking a row gives the alert the order's id, kind
        /// (pending order or position) and details.
        /// </summary>
        public OrderViewModel SelectedOrder
        {
            get { return _selectedOrder; }
            set
            {
                if (_selectedOrder == value)
                    return;

                _selectedOrder = value;
                if (value != null)
                {
                    var order = value.Model;
                    Model.OrderId = order.OrderId;
                    Model.OrderType = order.IsPosition ? AlertOrderType.Position : AlertOrderType.PendingOrder;
                    Model.UpdateAlertOrder(order.Symbol, order.Amount, order.Type == OrderType.StopLimit ? order.StopPrice : order.Price, order.TypeSideToString());
                }
                RaisePropertyChanged(nameof(SelectedOrder));
            }
        }

        public DelegateCommand OkCommand { get; }

        public DelegateCommand TestCommand { get; }

        public DelegateCommand CancelCommand { get; }

        /// <summary>
        /// A null model starts a new default alert of the tab's kind.
        /// </summary>
        public AlertEditorViewModel(IController controller, string currentProfileName, IEnumerable<FrameworkElement> stockCharts, Alert model, bool isLocalAlert)
        {
            _controller = controller;
            _currentProfileName = currentProfileName;
            _stockCharts = stockCharts?.ToList() ?? new List<FrameworkElement>();
            Model = model ?? new Alert(isLocalAlert);
            Orders = GetOrders();
            if (Model.OrderId != null)
                SelectedOrder = Orders.FirstOrDefault(o => o.OrderId == Model.OrderId);

            OkCommand = new DelegateCommand(OnOkCommand);
            TestCommand = new DelegateCommand(OnTestCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
        }

        /// <summary>
        /// An enabled local alert of the Quotes type that sounds "alert.wav" once.
        /// </summary>
        public static Alert CreateDefaultModel()
        {
            return new Alert();
        }

        /// <summary>
        /// Tells the main window which chart to highlight: the open chart of an indicator alert
        /// while this tab is selected, none otherwise.
        /// </summary>
        public void SendEvent_ChartIndicator_ChartChanged(bool isSelected)
        {
            var chartName = isSelected && Model.AlertType == AlertType.ChartIndicatorChange
                ? Model.AlertChartIndicatorChange?.ChartName
                : null;

            if (chartName != null && _stockCharts.All(c => c.Name != chartName))
                chartName = null;

            ChartChangedInIndicatorAlertEvent?.Invoke(chartName ?? string.Empty);
        }

        /// <summary>
        /// Drops the references to the window and the charts once the editor closes.
        /// </summary>
        public void Reset()
        {
            AlertWnd = null;
            _stockCharts = new List<FrameworkElement>();
        }

        private List<OrderViewModel> GetOrders()
        {
            if (_controller == null)
                return new List<OrderViewModel>();

            _controller.GetLockRoot().ReadLock();
            try
            {
                return _controller.GetOrders()?.Where(o => o != null).Select(o => new OrderViewModel(o)).ToList() ?? new List<OrderViewModel>();
            }
            finally
            {
                _controller.GetLockRoot().ReadUnlock();
            }
        }

        private void SetAction(AlertActions action, bool isSet, [CallerMemberName] string propertyName = null)
        {
            Model.AlertActions = isSet ? Model.AlertActions | action : Model.AlertActions & ~action;
            RaisePropertyChanged(propertyName);
        }

        private void OnOkCommand()
        {
            if (Model.AlertType == AlertType.PriceChange)
                ReadPriceChangeLimits();

            var error = Validate();
            if (error != null)
            {
                ShowWarning(error);
                return;
            }

            Model.ProfileName = _currentProfileName;
            if (!string.IsNullOrEmpty(Model.UniqueSymbolName) && Model.DisplaySymbolName == Model.UniqueSymbolName)
                Model.DisplaySymbolName = _controller.GetSymbolsDataStorage()?.Get(Model.UniqueSymbolName)?.DisplayName;

            CloseAction?.Invoke(true);
        }

        /// <summary>
        /// Runs the actions of a copy of the alert marked as a test, so the alert itself keeps its
        /// counter and state.
        /// </summary>
        private void OnTestCommand()
        {
            var error = Validate();
            if (error != null)
            {
                ShowWarning(error);
                return;
            }

            var testAlert = (Alert)Model.Clone();
            testAlert.IsTestAlert = true;
            TestAlertEvent?.Invoke(new AlertEventArgs { Alert = testAlert });
        }

        private void OnCancelCommand()
        {
            CloseAction?.Invoke(false);
        }

        /// <summary>
        /// The editors may show a typed value not yet written to the model; a text that does not
        /// parse leaves the model value.
        /// </summary>
        private void ReadPriceChangeLimits()
        {
            var callBack = GetPriceChangeDisplayTextCallBack;
            if (callBack == null)
                return;

            if (decimal.TryParse(callBack(true), NumberStyles.Number, CultureInfo.CurrentCulture, out var minPrice))
                Model.PriceChangeMinPrice = minPrice;
            if (decimal.TryParse(callBack(false), NumberStyles.Number, CultureInfo.CurrentCulture, out var maxPrice))
                Model.PriceChangeMaxPrice = maxPrice;
        }

        /// <summary>
        /// Returns the message for the first rule broken, or null.
        /// </summary>
        private string Validate()
        {
            if ((Model.AlertType == AlertType.Quotes || Model.AlertType == AlertType.PriceChange) && string.IsNullOrEmpty(Model.UniqueSymbolName))
                return LocalizeDictionary.GetLocalizedString("Strings", "noSymbolSelected", null);

            // A server alert has no local actions; it only notifies.
            if (Model.IsLocalAlert && Model.AlertActions == AlertActions.None)
                return LocalizeDictionary.GetLocalizedString("Strings", "noAlertActionsSelected", null);

            return null;
        }

        private void ShowWarning(string message)
        {
            new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "alert", null), System.Drawing.SystemIcons.Warning)
            {
                Owner = AlertWnd,
            }.ShowDialog();
        }
    }
}

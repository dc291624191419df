/*
 * Backs a reusable pane that edits an existing order or position. InitOrderDialog loads the order
 * and its callbacks, the Set methods let other views put prices into the boxes, and
 * SendModifyRequest compares the boxes with the order and sends the differences through the
 * controller. FinishDialog and the Modify click both send through SendModifyRequest. A failed
 * check, parse or request leaves the order loaded so the user can correct the entries. After
 * ModifyOrderControl_Closing the order and the controller are gone, and every send returns false
 * until InitOrderDialog runs again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    /// <summary>
    /// Interaction logic for ModifyOrderControl.xaml
    /// </summary>
    public partial class ModifyOrderControl : UserControl
    {
        /// <summary>
        /// Taken from the order on each init, so it is null while no order is loaded, and
        /// PriceToStr then falls back to the current culture.
        /// </summary>
        internal Symbol _symbol;

        private Order _order;
        /// <summary>
        /// The combo's items are built from this list in the same order, so the combo's selected
        /// index picks the order at that index here.
        /// </summary>
        private List<Order> _linkOcoOrders = new List<Order>();
        private IController _controller;
        private GetVolumesBySymbolCallBackHandler _getVolumesBySymbolCallBack;
        private CheckTraderAvailabilityCallBackHandler _checkTraderAvailabilityCallBack;
        private ModifyOrderCallBackHandler _modifyOrderCallBack;
        private AddFundsCallBackHandler _addFundsCallBack;

        public event Action<string> TitleChangedEvent;
        public event Action CloseControlEvent;
        public event Action<bool> ShowChartEvent;

        public ModifyOrderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The pane is reused for the next order, so every field is filled again here. Only
        /// Limit, Stop and StopLimit orders have a price to change; a position keeps its price
        /// box read-only. Opened to link an OCO pair, it offers the symbol's orders that can be
        /// the other order of the pair.
        /// </summary>
        public void InitOrderDialog(Order order, IController controller, GetVolumesBySymbolCallBackHandler getVolumesBySymbolCallBack, CheckTraderAvailabilityCallBackHandler checkTraderAvailabilityCallBack, ModifyOrderCallBackHandler modifyOrderCallBack, AddFundsCallBackHandler addFundsCallBack, bool isSelectLinkOcoTab = false)
        {
            _order = order;
            _symbol = order?.Symbol;
            _controller = controller;
            _getVolumesBySymbolCallBack = getVolumesBySymbolCallBack;
            _checkTraderAvailabilityCallBack = checkTraderAvailabilityCallBack;
            _modifyOrderCallBack = modifyOrderCallBack;
            _addFundsCallBack = addFundsCallBack;

            messageText.Text = string.Empty;
            _linkOcoOrders = new List<Order>();
            if (order != null && isSelectLinkOcoTab)
            {
                // The read lock is held only while the orders are enumerated. ToList copies the
                // candidates, and finally releases the lock even when the query throws.
                controller.GetLockRoot().ReadLock();
                try
                {
                    _linkOcoOrders = controller.GetOrders().Where(o => order.CanLinkToOcoPair(o)).ToList();
                }
                finally
                {
                    controller.GetLockRoot().ReadUnlock();
                }
            }
            linkOcoCombo.ItemsSource = _linkOcoOrders.Select(o => o.ToLocalizedStringShort()).ToList();
            linkOcoLabel.Visibility = linkOcoCombo.Visibility = isSelectLinkOcoTab ? Visibility.Visible : Visibility.Collapsed;
            // With a null order only the reset above happens, and the text boxes keep their
            // previous contents.
            if (order == null)
                return;

            orderText.Text = order.ToLocalizedStringShort();
            priceText.IsReadOnly = !IsPendingOrder;
            // A Stop order shows StopPrice, while Limit and StopLimit orders show Price. These are
            // the same fields that SendModifyRequest compares the box against.
            priceText.Text = PriceToStr(order.Type == OrderType.Stop ? order.StopPrice : order.Price);
            // PriceToStr shows a null or 0 level as an empty box, and TryParsePrice reads an empty
            // box back as null, so a missing level left untouched is not sent.
            stopLossText.Text = PriceToStr(order.StopLoss);
            takeProfitText.Text = PriceToStr(order.TakeProfit);
            commentText.Text = order.Comment ?? string.Empty;

            TitleChangedEvent?.Invoke(string.Format("{0} #{1}", LocalizeDictionary.GetLocalizedString("Strings", "modifyOrder"), order.OrderId));
        }

        /// <summary>
        /// The texts built in code follow a language change: the order line and the pane title.
        /// </summary>
        public void UpdateLanguage()
        {
            if (_order == null)
                return;

            orderText.Text = _order.ToLocalizedStringShort();
            TitleChangedEvent?.Invoke(string.Format("{0} #{1}", LocalizeDictionary.GetLocalizedString("Strings", "modifyOrder"), _order.OrderId));
        }

        private bool IsPendingOrder => _order != null && (_order.Type == OrderType.Limit || _order.Type == OrderType.Stop || _order.Type == OrderType.StopLimit);

        public void SetPendingPrice(decimal price)
        {
            // For an order that is not pending, the read-only box keeps the order's price.
            if (IsPendingOrder)
                priceText.Text = PriceToStr(price);
        }

        public void SetStopLoss(decimal price)
        {
            stopLossText.Text = PriceToStr(price);
        }

        public void SetTakeProfit(decimal price)
        {
            takeProfitText.Text = PriceToStr(price);
        }

        /// <summary>
        /// Ends the current dialog. With isApply the entered values are sent first; without it
        /// the entries are dropped, so the pane can take the next order.
        /// </summary>
        public void FinishDialog(bool isApply)
        {
            // A failed send returns early, which keeps _order and the message, so the pane stays
            // on the same order.
            if (isApply && !SendModifyRequest())
                return;

            _order = null;
            messageText.Text = string.Empty;
        }

        public void ModifyOrderControl_Closing()
        {
            FinishDialog(false);
            _controller = null;
            _getVolumesBySymbolCallBack = null;
            _checkTraderAvailabilityCallBack = null;
            _modifyOrderCallBack = null;
            _addFundsCallBack = null;
        }

        /// <summary>
        /// Only the fields that differ from the order are sent; the others stay null, which leaves
        /// them unchanged. An emptied S/L or T/P is sent as 0, which removes the level.
        /// </summary>
        private bool SendModifyRequest()
        {
            // Nothing is loaded, or the pane has been closed, so no message is shown.
            if (_order == null || _controller == null)
                return false;

            // Without a callback the availability check is skipped.
            if (_checkTraderAvailabilityCallBack != null && !_checkTraderAvailabilityCallBack(_symbol?.UniqueName, true, false, false, true, false))
                return false;

            // All three boxes must parse before anything is sent. An empty box is allowed and
            // means no value, while text that is not a number, or is negative, shows the input
            // error.
            if (!TryParsePrice(priceText.Text, out var price) || !TryParsePrice(stopLossText.Text, out var sl) || !TryParsePrice(takeProfitText.Text, out var tp))
            {
                messageText.Text = LocalizeDictionary.GetLocalizedString("Strings", "inputStringIncorrect");
                return false;
            }

            var request = new ModifyOrderRequest(_order) { Symbol = _symbol };
            // An emptied price box leaves the order's price as it is; it does not clear it.
            if (IsPendingOrder && price != null)
            {
                if (_order.Type == OrderType.Stop || _order.Type == OrderType.StopLimit)
                {
                    // The box maps to NewStopPrice for a Stop order and to NewPrice for a
                    // StopLimit, which matches what InitOrderDialog showed, so a StopLimit's stop
                    // price is not edited here.
                    if (_order.Type == OrderType.Stop && price != _order.StopPrice)
                        request.NewStopPrice = price;
                    else if (_order.Type == OrderType.StopLimit && price != _order.Price)
                        request.NewPrice = price;
                }
                else if (price != _order.Price)
                    request.NewPrice = price;
            }
            // Null and 0 both mean no level, so both are compared as 0. With no S/L on the order
            // and an empty box nothing is sent; with S/L 1.2 and an empty box NewSL is 0.
            if ((sl ?? 0) != (_order.StopLoss ?? 0))
                request.NewSL = sl ?? 0;
            if ((tp ?? 0) != (_order.TakeProfit ?? 0))
                request.NewTP = tp ?? 0;
            // A null comment on the order counts as empty, as it did when InitOrderDialog filled
            // the box.
            if (commentText.Text != (_order.Comment ?? string.Empty))
                request.NewComment = commentText.Text;
            // With nothing selected the OCO fields stay null and the link is left as it was.
            if (linkOcoCombo.SelectedIndex >= 0)
            {
                request.NewOneCancelsTheOtherFlag = true;
                request.NewRelatedOrderId = _linkOcoOrders[linkOcoCombo.SelectedIndex].OrderId;
            }

            // Only the result of the call is checked. A failure shows a modal error over the
            // pane's window and keeps the pane open.
            var result = _controller.RequestModifyOrder(request);
            if (result != RequestResult.Success)
            {
                new OkDialog(result.ToLocalizedString(), LocalizeDictionary.GetLocalizedString("Strings", "modifyOrder"), SystemIcons.Error) { Owner = Window.GetWindow(this) }.ShowDialog();
                return false;
            }
            return true;
        }

        private string PriceToStr(decimal? price)
        {
            // 0 is shown as empty, like null, because the request uses 0 to mean no level.
            if (price == null || price == 0)
                return string.Empty;
            return _symbol != null ? price.Value.ToString(_symbol.PriceFormat) : price.Value.ToString(CultureInfo.CurrentCulture);
        }

        private static bool TryParsePrice(string text, out decimal? price)
        {
            price = null;
            if (string.IsNullOrWhiteSpace(text))
                return true;
            // NumberStyles.Number allows group separators, so under en-US the text "1,5" parses as
            // 15, not 1.5.
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) || d < 0)
                return false;
            price = d;
            return true;
        }

        private void ModifyButton_Click(object sender, RoutedEventArgs e)
        {
            // The close event is raised only after a successful send.
            if (SendModifyRequest())
                CloseControlEvent?.Invoke();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without sending, and unlike FinishDialog(false) it leaves _order loaded.
            CloseControlEvent?.Invoke();
        }
    }
}

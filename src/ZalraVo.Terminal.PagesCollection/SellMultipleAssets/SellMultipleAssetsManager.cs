using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    /// <summary>
    /// Sells the requested assets one request at a time: the market orders of a request are sent
    /// together, and the next request goes out once every order of the current one has its last
    /// report. OrderMessage carries each order's report text; StatusMessage carries the summary
    /// once the queue is empty. Reports may arrive off the UI thread.
    /// </summary>
    public class SellMultipleAssetsManager : ISellMultipleAssetsManager
    {
        private const string AssetsSeparator = ", ";

        private readonly IController _controller;
        private readonly object _locker = new object();
        private readonly Queue<SellAssetRequest> _pendingRequests = new Queue<SellAssetRequest>();
        /// <summary>
        /// Client order ids of the current request's orders still waiting for their last report.
        /// </summary>
        private readonly HashSet<string> _sentOrders = new HashSet<string>();
        private readonly List<string> _notSoldAssets = new List<string>();
        private SellAssetRequest _currentRequest;
        private bool _isCurrentRequestFailed;

        public event EventHandler<MessageEventArgs> OrderMessage;

        public event EventHandler<MessageEventArgs> StatusMessage;

        public SellMultipleAssetsManager(IController controller)
        {
            _controller = controller;
            _controller.SubscribeOnExecutionReport(OnExecutionReport);
        }

        public void SellAssets(IEnumerable<SellAssetRequest> requests)
        {
            bool isIdle;
            lock (_locker)
            {
                isIdle = _currentRequest == null;
                foreach (var request in requests)
                    _pendingRequests.Enqueue(request);

                if (!isIdle || _pendingRequests.Count == 0)
                    return;
            }

            RaiseOrderMessage(LocalizeDictionary.GetLocalizedString("Strings", "acquiringNotificationForSellMultipleAssets", null));
            SendNextRequest();
        }

        public void ClearPendingOperations()
        {
            lock (_locker)
            {
                _pendingRequests.Clear();
                _sentOrders.Clear();
                _notSoldAssets.Clear();
                _currentRequest = null;
                _isCurrentRequestFailed = false;
            }
        }

        /// <summary>
        /// Sends requests until one has an order in flight; a request whose orders all fail to go
        /// out counts as not sold. With the queue empty the summary is raised.
        /// </summary>
        private void SendNextRequest()
        {
            while (true)
            {
                SellAssetRequest request;
                lock (_locker)
                {
                    if (_pendingRequests.Count == 0)
                    {
                        _currentRequest = null;
                        break;
                    }

                    request = _pendingRequests.Dequeue();
                    _currentRequest = request;
                    _isCurrentRequestFailed = false;
                    foreach (var order in request.MarketOrders)
                        _sentOrders.Add(order.CliendOrderId);
                }

                foreach (var order in request.MarketOrders)
                {
                    RequestResult result;
                    try
                    {
                        result = _controller.RequestNewOrder(order, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.ErrorFormat(LogSource.Trading, "Error sending order to sell asset: {0}", ex);
                        result = RequestResult.Failure;
                    }

                    if (result != RequestResult.Success)
                    {
                        lock (_locker)
                        {
                            _sentOrders.Remove(order.CliendOrderId);
                            _isCurrentRequestFailed = true;
                        }
                    }
                }

                lock (_locker)
                {
                    // Reports of orders sent above may already have completed the request.
                    if (_currentRequest != request || _sentOrders.Count > 0)
                        return;

                    CompleteCurrentRequest();
                }
            }

            RaiseSummary();
        }

        private void OnExecutionReport(ExecutionReport er)
        {
            if (er?.Order == null)
                return;

            bool isRequestDone;
            lock (_locker)
            {
                var clientOrderId = _sentOrders.Contains(er.Order.ClientOrderId) ? er.Order.ClientOrderId
                    : _sentOrders.Contains(er.Order.OrigClientOrderId ?? string.Empty) ? er.Order.OrigClientOrderId : null;
                if (clientOrderId == null || !IsFinal(er))
                    return;

                _sentOrders.Remove(clientOrderId);
                if (IsNotFilled(er))
                    _isCurrentRequestFailed = true;

                isRequestDone = _sentOrders.Count == 0;
                if (isRequestDone)
                    CompleteCurrentRequest();
            }

            RaiseOrderMessage(er.ToLocalizedString());

            if (isRequestDone)
                SendNextRequest();
        }

        /// <summary>
        /// A market order sent as an immediate-or-cancel limit ends filled, cancelled for the
        /// rest, or rejected.
        /// </summary>
        private static bool IsFinal(ExecutionReport er)
        {
            return er.Order.Status == OrderStatus.Filled || IsNotFilled(er);
        }

        private static bool IsNotFilled(ExecutionReport er)
        {
            return er.ExecType == ExecutionType.Rejected
                || er.Order.Status == OrderStatus.Rejected
                || er.Order.Status == OrderStatus.Canceled
                || er.Order.Status == OrderStatus.Expired;
        }

        /// <summary>
        /// Called under the lock; notes the current request's source asset when it was not sold.
        /// </summary>
        private void CompleteCurrentRequest()
        {
            if (_currentRequest != null && _isCurrentRequestFailed)
            {
                var conversion = new SymbolConversionInfo(_currentRequest.Symbol, _currentRequest.Side);
                _notSoldAssets.Add(conversion.SourceAssetName);
            }
        }

        private void RaiseSummary()
        {
            string message;
            lock (_locker)
            {
                message = _notSoldAssets.Count == 0
                    ? LocalizeDictionary.GetLocalizedString("Strings", "allRequestedAssetsSold", null)
                    : String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSomeRequestedAssetsNotSold", null), String.Join(AssetsSeparator, _notSoldAssets.Distinct()));
                _notSoldAssets.Clear();
            }

            StatusMessage?.Invoke(this, new MessageEventArgs(message));
        }

        private void RaiseOrderMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
                OrderMessage?.Invoke(this, new MessageEventArgs(message));
        }
    }
}

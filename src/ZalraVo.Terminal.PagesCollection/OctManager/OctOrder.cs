/*
 * Holds the ids of one order and decides whether a trade popup for it may be shown, by comparing
 * the time since the last marked report with the configured popup timeout.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.OctManager
{
    public class OctOrder
    {
        private DateTime? _prevReportTime;

        public string ClientOrderId { get; set; }
        public long OrderId { get; set; }

        public OctOrder(Order order)
        {
            ClientOrderId = order.ClientOrderId;
            OrderId = order.OrderId;
            _prevReportTime = null;
        }

        /// <summary>
        /// Used when only the client id is known, so the exchange order id stays zero and no report
        /// time is set.
        /// </summary>
        public OctOrder(string clientOrderId)
        {
            ClientOrderId = clientOrderId;
            OrderId = 0;
        }

        public void MarkReportTime()
        {
            _prevReportTime = DateTime.Now;
        }

        /// <summary>
        /// With a 10 s timeout, a report marked 4 s ago returns true and restamps the time. One
        /// marked 12 s ago clears the ids and time and returns false. The next call then returns
        /// true because no time is set.
        /// </summary>
        public bool IsShowNotificationAccordingTimeout()
        {
            try
            {
                if (!_prevReportTime.HasValue)
                    return true;

                var tdiff = (DateTime.Now - _prevReportTime) as TimeSpan?;
                var tmax  = TimeSpan.FromSeconds(Config.Instance.Trading.TradePopupTimeoutInSec);

                if (tdiff.HasValue && tdiff.Value < tmax)
                {
                    _prevReportTime = DateTime.Now;
                    return true;
                }
                else
                {
                    Reset();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
            // Any exception during the check also yields false.
            return false;
        }

        private void Reset()
        {
            ClientOrderId = String.Empty;
            OrderId = 0;
            _prevReportTime = null;
        }
    }
}

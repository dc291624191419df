/*
 * Tracks chart annotation lines for orders, grouped by order id and then by line type, so each
 * order has at most one line of each type. AddLine only stores a line, and if it replaces one it
 * takes the old line off the chart. Activate puts stored lines on the chart, and DeActivate takes
 * them off while keeping them stored. The removal methods drop lines from both the chart and the
 * store. Every public method other than the constructor locks the dictionary, and without a chart
 * only the bookkeeping changes.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public class NevronOrdersGraphParameterLines
    {
        internal const int _netOrderId = -1;

        public enum OrderLineParameterType
        {
            Default,
            OpenPrice,
            TakeProfit,
            StopLoss,
            BuyLimit,
            SellLimit,
            BuyStop,
            SellStop,
            Last,
            NetPositionBuy,
            NetPositionSell
        }

        private readonly IBaseChart _chart;

        /// <summary>
        /// The outer key is the order id and the inner key is the line type. An order's inner
        /// dictionary is removed only by Removelines or RemoveAllLines.
        /// </summary>
        private readonly Dictionary<long, Dictionary<OrderLineParameterType, DynamicLabeledLine>> _lines = new Dictionary<long, Dictionary<OrderLineParameterType, DynamicLabeledLine>>();

        public NevronOrdersGraphParameterLines(IBaseChart tickChart)
        {
            _chart = tickChart;
        }

        /// <summary>
        /// Taking the lock here is harmless when the caller already holds it, because a C# lock is
        /// reentrant on the same thread.
        /// </summary>
        private bool IsExist(long orderId, OrderLineParameterType lineType)
        {
            lock (_lines)
                if (_lines.ContainsKey(orderId))
                    if (_lines[orderId].ContainsKey(lineType))
                        return true;

            return false;
        }

        /// <summary>
        /// Takes no lock and throws if the pair is missing, so callers check IsExist under the lock
        /// first.
        /// </summary>
        private DynamicLabeledLine GetLine(long orderId, OrderLineParameterType orderType)
        {
            return _lines[orderId][orderType];
        }

        /// <summary>
        /// Updates the stored line's value in place. If the order has no line of that type, it
        /// returns false and adds nothing.
        /// </summary>
        public bool SetLineValue(long orderId, OrderLineParameterType lineType, double value)
        {
            lock (_lines)
                if (IsExist(orderId, lineType))
                {
                    GetLine(orderId, lineType).Value = value;
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Returns false when the line is not stored. The order's inner dictionary stays even if it
        /// becomes empty.
        /// </summary>
        public bool Removeline(long orderId, OrderLineParameterType lineType)
        {
            lock (_lines)
            {
                if (IsExist(orderId, lineType))
                {
                    _chart?.Annotations.RemoveDynamicLine(_lines[orderId][lineType]);
                    _lines[orderId].Remove(lineType);
                    return true;
                }
            }

            return false;
        }

        public bool Removelines(long orderId)
        {
            lock (_lines)
            {
                if (_lines.ContainsKey(orderId))
                {
                    if (_chart != null)
                    {
                        foreach (var _line in _lines[orderId])
                            _chart.Annotations.RemoveDynamicLine(_line.Value);
                    }

                    _lines[orderId].Clear();
                    _lines.Remove(orderId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Always returns true. When a line of this type is replaced, the old line is taken off the
        /// chart but the new one is not put on; that happens through Activate.
        /// </summary>
        public bool AddLine(long orderId, OrderLineParameterType lineType, DynamicLabeledLine line)
        {
            lock (_lines)
            {
                if (!_lines.ContainsKey(orderId))
                    _lines.Add(orderId, new Dictionary<OrderLineParameterType, DynamicLabeledLine>());

                if (!_lines[orderId].ContainsKey(lineType))
                {
                    _lines[orderId].Add(lineType, line);
                }
                else
                {
                    _chart?.Annotations.RemoveDynamicLine(_lines[orderId][lineType]);
                    _lines[orderId][lineType] = line;
                }
            }

            return true;
        }

        /// <summary>
        /// Takes every stored line off the chart and forgets all orders.
        /// </summary>
        public void RemoveAllLines()
        {
            lock (_lines)
            {
                foreach (var _orderLines in _lines.Values)
                {
                    if (_chart != null)
                    {
                        foreach (var _line in _orderLines.Values)
                            _chart.Annotations.RemoveDynamicLine(_line);
                    }

                    _orderLines.Clear();
                }

                _lines.Clear();
            }
        }

        /// <summary>
        /// With an order id, only that order's lines are removed and re-added, and an unknown id
        /// does nothing. With null, every stored line is re-added and then the chart is refreshed.
        /// </summary>
        public void Activate(long? orderid)
        {
            lock (_lines)
            {
                if (orderid != null)
                {
                    if (_lines.ContainsKey(orderid.Value) && _chart != null)
                    {
                        foreach (var _line in _lines[orderid.Value].Keys)
                        {
                            _chart.Annotations.RemoveDynamicLine(_lines[orderid.Value][_line]);
                            _chart.Annotations.AddDynamicLine(_lines[orderid.Value][_line]);
                        }
                    }
                }
                else
                {
                    if (_chart != null)
                    {
                        foreach (var orderLine in _lines.Values.SelectMany(l => l.Values))
                        {
                            _chart.Annotations.RemoveDynamicLine(orderLine);
                            _chart.Annotations.AddDynamicLine(orderLine);
                        }
                        _chart.RefreshChartCtrl();
                    }
                }
            }
        }

        /// <summary>
        /// Works like Activate but only removes lines from the chart. The lines stay stored and
        /// Activate can show them again.
        /// </summary>
        public void DeActivate(long? orderid)
        {
            lock (_lines)
            {
                if (orderid != null)
                {
                    if (_lines.ContainsKey(orderid.Value) && _chart != null)
                    {
                        foreach (var _line in _lines[orderid.Value].Keys)
                            _chart.Annotations.RemoveDynamicLine(_lines[orderid.Value][_line]);
                    }
                }
                else
                {
                    if (_chart != null)
                    {
                        foreach (var orderLine in _lines.Values.SelectMany(l => l.Values))
                            _chart.Annotations.RemoveDynamicLine(orderLine);
                        _chart.RefreshChartCtrl();
                    }
                }
            }
        }
    }
}

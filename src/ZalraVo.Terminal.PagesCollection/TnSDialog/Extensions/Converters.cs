/*
 * Extension methods that turn market ticks and trade transactions into TnSItem rows. EasyTick and
 * FeedTick each yield a list of zero, one or two items, with the ask entry before the bid entry.
 * Each skips a side whose data is missing or whose volume is not positive, and FeedTick also skips
 * a side whose price is zero. Items from EasyTick are marked as history ticks and those from
 * FeedTick are not. ToTnsItem maps one TradeTransaction to one item using whichever of its mode
 * flags is checked first.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog.Extensions
{
    public static class Converters
    {
        public static IEnumerable<TnSItem> ToTnsItems(this EasyTick tick)
        {
            var l = new List<TnSItem>();

            if (tick.Ask.HasValue)
            {
                if (tick.AskVolume.HasValue)
                {
                    if(tick.AskVolume.Value > 0)
                    {
                        l.Add(new TnSItem()
                        {
                            Time = new DateTime(tick.Time),
                            Price = (decimal)tick.Ask.Value,
                            Volume = tick.AskVolume.Value,
                            Side = PriceType.Ask,
                            IsHistoryTick = true
                        });
                    }
                }
            }

            if(tick.Bid.HasValue)
            {
                if (tick.BidVolume.HasValue)
                {
                    if (tick.BidVolume.Value > 0)
                    {
                        l.Add(new TnSItem()
                        {
                            Time = new DateTime(tick.Time),
                            Price = (decimal)tick.Bid.Value,
                            Volume = tick.BidVolume.Value,
                            Side = PriceType.Bid,
                            IsHistoryTick = true
                        });
                    }
                }
            }

            return l;
        }

        public static IEnumerable<TnSItem> ToTnsItems(this FeedTick tick)
        {
            var l = new List<TnSItem>();

            if ((tick.BestAsk != null) && tick.BestAsk.Value.IsValuePresent)
            {
                // A zero price drops the quote even when its volume is positive.
                if (tick.BestAsk.Value.Price != decimal.Zero)
                {
                    if (tick.BestAsk.Value.Volume > 0)
                    {
                        l.Add(new TnSItem()
                        {
                            Time = tick.Time,
                            Price = tick.BestAsk.Value.Price,
                            Volume = tick.BestAsk.Value.Volume,
                            Side = tick.BestAsk.Value.Type,
                            IsHistoryTick = false
                        });
                    }
                }
            }

            if ((tick.BestBid != null) && tick.BestBid.Value.IsValuePresent)
            {
                if (tick.BestBid.Value.Price != decimal.Zero)
                {
                    if (tick.BestBid.Value.Volume > 0)
                    {
                        l.Add(new TnSItem()
                        {
                            Time = tick.Time,
                            Price = tick.BestBid.Value.Price,
                            Volume = tick.BestBid.Value.Volume,
                            Side = tick.BestBid.Value.Type,
                            IsHistoryTick = false
                        });
                    }
                }
            }

            return l;
        }

        /// <summary>
        /// Flags are tested as gross, then net, then cash, so if several are true gross wins. If
        /// none is true, the item has volume 0, price 0 and side Ask.
        /// </summary>
        public static TnSItem ToTnsItem(this TradeTransaction t, bool isHistoryTick, bool isGross, bool isNet, bool isCash)
        {
            double amount = 0.0;
            decimal price = default;
            PriceType type = PriceType.Ask;

            if (isGross)
            {
                amount = t.PositionLastAmount;
                price = (decimal)t.PositionClosePrice;
                // Gross mode maps Buy to Bid and any other side to Ask, the reverse of the net and
                // cash branches.
                type = t.OrderSide == OrderSide.Buy ? PriceType.Bid : PriceType.Ask;
            }
            else if (isNet)
            {
                if (t.OrderLastFillAmount != null)
                {
                    amount = t.OrderLastFillAmount.Value;
                }
                else
                {
                    // With no last fill amount, net mode shows the leaves amount instead, while
                    // cash mode below shows 0.
                    amount = t.LeavesAmount;
                }
                // A missing fill price becomes 0.
                price = (decimal)(t.OrderFillPrice ?? 0);
                type = t.OrderSide == OrderSide.Buy ? PriceType.Ask : PriceType.Bid; ;
            }
            else if (isCash)
            {
                amount = t.OrderLastFillAmount ?? 0;
                price = (decimal)(t.OrderFillPrice ?? 0);
                type = t.OrderSide == OrderSide.Buy ? PriceType.Ask : PriceType.Bid; ;
            }

            // Time is the fill time in every mode, even when no flag was set.
            return new TnSItem()
            {
                Time = t.FillTime,
                Price = price,
                Volume = amount,
                Side = type,
                IsHistoryTick = isHistoryTick
            };
        }
    }
}

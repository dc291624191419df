/*
 * Produces the order type and localized type label used in reports for trade transactions and
 * contingent-order trigger reports. GetTypeString builds a resource key from the side's
 * Description attribute. For Limit, Stop and StopLimit it appends the order type, and it looks the
 * key up in the "Strings" dictionary.
 */
using System;
using System.ComponentModel;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class ReportsExtensions
    {
        /// <summary>
        /// A limit with ImmediateOrCancel and an IoC order both show as Market. StopLimit, and any
        /// non-position order whose initial type is Market, report the initial type; everything
        /// else keeps its own type.
        /// </summary>
        public static OrderType GetOrderType(this TradeTransaction transaction)
        {
            return transaction.OrderType == OrderType.Limit && transaction.ImmediateOrCancel || transaction.OrderType == OrderType.IoC ? OrderType.Market :
                transaction.OrderType == OrderType.StopLimit || (transaction.OrderType != OrderType.Position && transaction.InitialOrderType == OrderType.Market) ? transaction.InitialOrderType : transaction.OrderType;
        }

        public static string GetTypeString(this TradeTransaction transaction)
        {
            if (transaction.OrderType == OrderType.Limit || transaction.OrderType == OrderType.Stop || transaction.OrderType == OrderType.StopLimit)
            {
                string localized;

                // The type part comes from GetOrderType, so a Limit with ImmediateOrCancel forms
                // its key with Market. If the lookup throws, the label falls back to the side and
                // type names joined by a space.
                try { localized = LocalizeDictionary.GetLocalizedString("Strings", $"{transaction.OrderSide.GetAttributeOfType<DescriptionAttribute>().Description}{transaction.GetOrderType()}"); }
                catch { localized = $"{transaction.OrderSide} {transaction.GetOrderType()}"; }

                return localized;
            }

            // Other types use the side description alone as the key, with no fallback if the
            // lookup throws.
            return LocalizeDictionary.GetLocalizedString("Strings", transaction.OrderSide.GetAttributeOfType<DescriptionAttribute>().Description);
        }

        public static string GetTypeString(this ContingentOrderTriggerReport report)
        {
            if (report.Type == OrderType.Limit || report.Type == OrderType.Stop || report.Type == OrderType.StopLimit)
            {
                string localized;
                // The report's own Type is used as is, without the remapping that transactions
                // get.
                try { localized = LocalizeDictionary.GetLocalizedString("Strings", $"{report.Side.GetAttributeOfType<DescriptionAttribute>().Description}{report.Type}"); }
                catch { localized = $"{report.Side} {report.Type}"; }

                return localized;
            }

            return LocalizeDictionary.GetLocalizedString("Strings", report.Side.GetAttributeOfType<DescriptionAttribute>().Description);
        }
    }
}

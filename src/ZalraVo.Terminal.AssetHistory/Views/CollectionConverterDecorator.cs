/*
 * Builds a one-line text summary for a grid group row. Setting Collection wraps the list in a
 * binding-list adapter and subscribes to its change events through a weak event manager. Each
 * change only invalidates measure, and the next layout pass recomputes SummaryText from GroupValue
 * and every summary item. Several changes before a layout pass therefore produce one rebuild.
 * Parsing is culture-invariant, and the static IsReportByValue flag picks the display culture.
 */
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using StringsResources;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public class CollectionConverterDecorator : Border, IWeakEventListener
    {
        public static readonly DependencyProperty SummaryTextProperty =
            DependencyProperty.Register("SummaryText", typeof(string), typeof(CollectionConverterDecorator), new PropertyMetadata(null));

        public static readonly DependencyProperty CollectionProperty =
            DependencyProperty.Register("Collection", typeof(IList), typeof(CollectionConverterDecorator), new PropertyMetadata(null, OnCollectionChanged));

        public static readonly DependencyProperty GroupValueProperty =
            DependencyProperty.Register("GroupValue", typeof(GridGroupValueData), typeof(CollectionConverterDecorator), new PropertyMetadata(null));

        /// <summary>
        /// Static, so it is shared by every instance. Changing it does not re-measure existing
        /// decorators by itself; the new culture appears only on their next measure pass.
        /// </summary>
        public static bool IsReportByValue { get; set; } = false;

        /// <summary>
        /// Holds the adapter this element listens to; it is replaced each time Collection changes.
        /// </summary>
        private IBindingList bindingList;

        public string SummaryText
        {
            get { return (string)GetValue(SummaryTextProperty); }
            set { SetValue(SummaryTextProperty, value); }
        }

        public IList Collection
        {
            get { return (IList)GetValue(CollectionProperty); }
            set { SetValue(CollectionProperty, value); }
        }

        public GridGroupValueData GroupValue
        {
            get { return (GridGroupValueData)GetValue(GroupValueProperty); }
            set { SetValue(GroupValueProperty, value); }
        }

        private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CollectionConverterDecorator)d).OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            // Detach from the old adapter first so that it can no longer invalidate this element
            // after the swap.
            if (bindingList != null)
                ListChangedEventManager.RemoveListener(bindingList, this);
            bindingList = BindingListAdapter.CreateFromList(Collection, ItemPropertyNotificationMode.FullNotification | ItemPropertyNotificationMode.ByPropertyName, false);
            // The adapter may come back null, in which case nothing is subscribed and
            // MeasureOverride leaves SummaryText untouched.
            if (bindingList != null)
                ListChangedEventManager.AddListener(bindingList, this);
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(ListChangedEventManager))
            {
                // Returning true tells the manager the event was handled; the text is rebuilt on
                // the next measure pass.
                InvalidateMeasure();
                return true;
            }
            return false;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Without an adapter the previous SummaryText is kept.
            if (bindingList != null)
                SummaryText = GetSummaryText();
            return base.MeasureOverride(constraint);
        }

        private string GetSummaryText()
        {
            // GroupValue must be an EditableDataObject with a non-null Value, or the cast or
            // ToString call throws during measure.
            var assetSum = ((EditableDataObject)GroupValue).Value.ToString();
            var text = string.Format("{0}: ", assetSum);
            var culture = IsReportByValue ? TimeCommon.GetSystemRegionCulture() : CultureInfo.InvariantCulture;

            foreach (GridGroupSummaryData summaryItem in bindingList)
            {
                var prefix = string.Empty;
                // An unrecognised or missing field name leaves the prefix empty, so that entry
                // starts with a bare space.
                switch (summaryItem.SummaryItem?.FieldName)
                {
                    case "TotalDeposit":
                        prefix = Strings.depositSum;
                        break;

                    case "TotalWithdrawal":
                        prefix = Strings.withdrawalSum;
                        break;

                    case "TotalBought":
                        prefix = Strings.boughtSum;
                        break;

                    case "TotalSold":
                        prefix = Strings.soldSum;
                        break;

                    case "TotalCommission":
                        prefix = Strings.commissionSum;
                        break;

                    case "TotalRebate":
                        prefix = Strings.rebateSum;
                        break;

                    case "Delta":
                        prefix = Strings.deltaSum;
                        break;
                }

                decimal? summaryValue = null;
                // Values that are not strings or fail to parse give an empty number, leaving only
                // the prefix and a space.
                if (decimal.TryParse(summaryItem.SummaryValue as string, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out decimal v))
                    summaryValue = v;

                // Example: group value BTC with TotalDeposit "1.5" then Delta "-0.2" gives "BTC: "
                // + depositSum + " 1.5  " + deltaSum + " -0.2"; entries are joined by two spaces
                // and the last one gets none.
                text += $"{prefix} {summaryValue?.ToString(culture)}";
                if (!summaryItem.IsLast)
                    text += "  ";
            }

            return text;
        }
    }
}

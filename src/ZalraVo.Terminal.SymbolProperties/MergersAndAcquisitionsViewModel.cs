/*
 * Keeps the merger and acquisition events in which one symbol is the acquirer or the target. It
 * exposes a header badge counting events updated today, a details command that raises an event,
 * and a tab-separated clipboard copy of the selected events. Update and Clear change Items and
 * then raise change notifications for both Items and HeaderUpperStr, because the badge is
 * recomputed on every read. IsLoading is a separate notifying flag. Both commands require a
 * non-empty selection to execute.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class MergersAndAcquisitionsViewModel : CollectionViewModelBase<MergerAndAcquisitionViewModel>
    {
        private readonly DelegateCommand _showDetailsCommand;
        private readonly DelegateCommand _copySelectionToClipboardCommand;
        private bool _isLoading;

        /// <summary>
        /// Raised by the details command without arguments, so subscribers must read the selection
        /// themselves.
        /// </summary>
        public event Action ShowMergerAndAcquisition;

        public MergersAndAcquisitionsViewModel()
        {
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
            _showDetailsCommand = new DelegateCommand(OnShowDetailsCommand, () => SelectedItems.Count > 0);
        }

        /// <summary>
        /// Raises notifications only when something was actually removed; an already empty list
        /// stays silent.
        /// </summary>
        public void Clear()
        {
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        /// <summary>
        /// Always clears and notifies, so a null list or an empty symbol name leaves an empty list.
        /// Null entries are skipped by the null-conditional checks. An event whose acquirer and
        /// target both match is added once.
        /// </summary>
        public void Update(List<MergerAndAcquisition> mergerAndAcquisitions, string uniqueSymbolName)
        {
            Items.Clear();
            if (mergerAndAcquisitions != null && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var item in mergerAndAcquisitions)
                {
                    if (item?.AcquirerSymbol?.UniqueName == uniqueSymbolName || item?.TargetSymbol?.UniqueName == uniqueSymbolName)
                        Items.Add(new MergerAndAcquisitionViewModel(item));
                }
            }

            RaisePropertyChanged(nameof(Items));
            RaisePropertyChanged(nameof(HeaderUpperStr));
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Setting the current value again returns early without raising a notification.
                if (_isLoading == value)
                    return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool ShowUpperStr
        {
            get { return true; }
        }

        /// <summary>
        /// Counts events whose Updated time is at or after the start of the current day in the
        /// configured trade time kind. It returns an empty string rather than "0" so the header shows
        /// no badge.
        /// </summary>
        public string HeaderUpperStr
        {
            get
            {
                // nowTime.Date is midnight of the current day in the configured time kind. With
                // now at 14:30, an event updated at 00:00 today counts and one from 23:59
                // yesterday does not.
                DateTime nowTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                int count = Items.Count(d => d.Updated >= nowTime.Date);

                if (count > 0)
                {
                    return count.ToString();
                }

                return string.Empty;
            }
        }

        public DelegateCommand ShowDetailsCommand
        {
            get { return _showDetailsCommand; }
        }

        private void OnShowDetailsCommand()
        {
            // Nothing happens if no handler is subscribed.
            ShowMergerAndAcquisition?.Invoke();
        }

        #region Clipboard

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Any exception from Clipboard.SetText is swallowed, so a failed copy has no
                // visible effect.
                Clipboard.SetText(ToClipboardString());
            }
            catch
            {
                // Ignore not successful copy to clipboard.
            }
        }

        /// <summary>
        /// Writes a localized header row, then one tab-separated line per selected event. The
        /// header makes the builder non-empty, so each event line starts with a line break. The
        /// last column joins price and currency with a space. With no selection the result is an
        /// empty string.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "eventId"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "actionType"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "actionStatus"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "acquirerSymbol"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "targetSymbol"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "purchasePricePerShare"));

                foreach (var item in SelectedItems)
                {
                    if (sb.Length > 0)
                        sb.AppendLine();

                    sb.AppendFormat("{0}", item.AnnounceDateAsString);
                    sb.AppendFormat("\t{0}", item.EventId);
                    sb.AppendFormat("\t{0}", item.ActionType);
                    sb.AppendFormat("\t{0}", item.ActionStatus);
                    sb.AppendFormat("\t{0}", item.AcquirerSymbolName);
                    sb.AppendFormat("\t{0}", item.TargetSymbolName);
                    sb.AppendFormat("\t{0} {1}", item.PurchasePricePerShareAsString, item.PricePerShareCurrency);
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}

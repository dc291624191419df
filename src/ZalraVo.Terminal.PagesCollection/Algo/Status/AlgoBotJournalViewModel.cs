/*
 * Shows a bot's log records as a list of item view models and keeps that list in step with the
 * bot's LogsUpdated events, which add records, remove matching ones or drop all of them. Alongside
 * the list it keeps a running count of error records, which drives the header badge text. Its
 * commands ask the bot to clear its logs and copy the selected rows to the clipboard as
 * tab-separated text. Disposing detaches from the bot and empties the list, the selection and the
 * count.
 */
using System;
using DevExpress.Mvvm;
using Infragistics.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using System.Text;
using System.Windows;
using WPFLocalizeExtension.Engine;
using System.Windows.Controls;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.Algo.Status
{
    public class AlgoBotJournalViewModel : CollectionViewModelBase<AlgoLogRecordInfoViewModel>, IClipboardSupportable
    {
        /// <summary>
        /// Running total of Error-severity items in Items; after the constructor it is adjusted by
        /// deltas in Bot_LogsUpdated rather than recounted.
        /// </summary>
        private int _errorsCount;

        public  AlgoBotJournalViewModel(IAlgoBot bot)
        {
            if (bot == null)
                throw new ArgumentNullException(nameof(bot));

            Bot = bot;
            // Detached again in OnDispose.
            Bot.LogsUpdated += Bot_LogsUpdated;
            // Initial snapshot of the bot's current logs, each wrapped in its own item view model.
            Items = new ObservableCollectionExtended<AlgoLogRecordInfoViewModel>(Bot.Logs.Select(l => new AlgoLogRecordInfoViewModel(l)).ToList());
            ErrorsCount = Items.Count(l => l.Severity == AlgoLogSeverity.Error);

            // Clear is enabled only while Items holds at least one record.
            ClearCommand = new DelegateCommand(OnClearCommand, () => Items.Count > 0);
            CopySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);

            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        public IAlgoBot Bot { get; }

        public bool IsClearCommandVisible => true;

        public bool ShowUpperStr => true;

        public string HeaderUpperStr
        {
            get
            {
                // Zero or less gives an empty string, so the header shows no badge; 3 errors gives
                // "3".
                if (ErrorsCount <= 0)
                    return string.Empty;

                return $"{ErrorsCount}";
            }
        }

        public int ErrorsCount
        {
            get { return _errorsCount; }
            set
            {
                if (_errorsCount != value)
                {
                    _errorsCount = value;
                    RaisePropertyChanged(nameof(ErrorsCount));
                    // HeaderUpperStr is derived from ErrorsCount, so it is notified on every
                    // change as well.
                    RaisePropertyChanged(nameof(HeaderUpperStr));
                }
            }
        }

        public DelegateCommand ClearCommand { get; }

        private void OnClearCommand()
        {
            try
            {
                // Items are not touched here; the list changes only through Bot_LogsUpdated.
                Bot?.ClearLogs();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoTab, "Failed to clear bot logs for '{0}': {1}", Bot?.InstanceId, ex);
            }
        }

        public DelegateCommand CopySelectionToClipboardCommand { get; }

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Any exception from building the text or setting the clipboard is caught and
                // ignored.
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        private void Bot_LogsUpdated(IAlgoBot bot, LogUpdateAction action, IEnumerable<AlgoLogRecordInfo> logs)
        {
            switch (action)
            {
                case LogUpdateAction.Add:
                    if (logs != null)
                    {
                        Items.AddRange(logs.Select(l => new AlgoLogRecordInfoViewModel(l)));
                        // Only the new batch is counted and added to the total, so with 2 existing
                        // errors and a batch holding 1 error the count becomes 3.
                        ErrorsCount = ErrorsCount + logs.Count(l => l.Severity == AlgoLogSeverity.Error);
                    }
                    break;
                case LogUpdateAction.Remove:
                    if (logs != null)
                    {
                        var removedErrorsCount = 0;
                        foreach (var log in logs)
                        {
                            // Each removed record is matched with == against an item's Model;
                            // records not found in Items are skipped and leave the error count
                            // unchanged.
                            var index = Items.FindIndex(l => l.Model == log);
                            if (index >= 0)
                            {
                                Items.RemoveAt(index);
                                if (log.Severity == AlgoLogSeverity.Error)
                                    removedErrorsCount++;
                            }
                        }
                        // Applied once after the loop, so removing 3 records of which 2 are errors
                        // lowers the count by 2 with a single notification.
                        ErrorsCount -= removedErrorsCount;
                    }
                    break;
                // The logs argument is ignored here; everything is dropped and the count reset.
                case LogUpdateAction.RemoveAll:
                    Items.Clear();
                    ErrorsCount = 0;
                    break;
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only a Reset of the selection raises a change notification for SelectedItems; adds
            // and removes raise none here.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                RaisePropertyChanged(nameof(SelectedItems));
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            Bot.LogsUpdated -= Bot_LogsUpdated;
            Items.Clear();
            SelectedItems.Clear();
            ErrorsCount = 0;
        }

        /// <summary>
        /// Builds a header row of localized column names, then one tab-separated row per selected
        /// item; with nothing selected it returns an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            var data = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                data.Append(LocalizeDictionary.GetLocalizedString("Strings", "time"));
                data.Append("\t");
                data.Append(LocalizeDictionary.GetLocalizedString("Strings", "source"));
                data.Append("\t");
                data.Append(LocalizeDictionary.GetLocalizedString("Strings", "message"));
                foreach (var selectedItem in SelectedItems)
                {
                    // The line break comes before each row, so the text has no trailing newline.
                    data.AppendLine();
                    data.AppendFormat("{0}", selectedItem.TimeStr);
                    data.AppendFormat("\t{0}", selectedItem.Severity);
                    data.AppendFormat("\t{0}", selectedItem.Message);
                }
            }

            return data.ToString();
        }
    }
}

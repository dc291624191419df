/*
 * Lists the session properties of one symbol as name/value rows. It finds the trade session's
 * status group whose id matches the symbol's, then adds rows for the group id and its current
 * status. Depending on that status, it may add a third row with the running session time or the
 * next opening time. When StatusGroups is null or no group matches, Items stays empty. The copy
 * command only raises CopyToClipboard; ToClipboardString writes the selected rows as
 * name-tab-value lines.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class SessionPropertiesViewModel : CollectionViewModelBase<PropertyViewModel>
    {
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        internal event Action CopyToClipboard;

        public SessionPropertiesViewModel()
        {
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand);
        }

        internal void Initialize(SessionInfo tradeSession, Symbol symbol)
        {
            Items.Clear();

            // The null-conditional turns a null StatusGroups into a null group, so no rows are
            // added. Find returns the first group with a matching id.
            var currentStatusGroup = tradeSession.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
            if (currentStatusGroup != null)
            {
                Items.Add(new PropertyViewModel(LocalizeDictionary.GetLocalizedString("Strings", "sessionName"), currentStatusGroup.StatusGroupId));
                SymbolSessionStatus currSessionStatus = currentStatusGroup.DisabledFeatures.GetClientSymbolSessionStatus();
                // The status's Description attribute text is not shown as is. It is used as a
                // resource key into "Strings", and the localized value becomes the row's value.
                Items.Add(new PropertyViewModel(LocalizeDictionary.GetLocalizedString("Strings", "currentSessionStatus"), LocalizeDictionary.GetLocalizedString("Strings", currSessionStatus.GetAttributeOfType<DescriptionAttribute>().Description)));
                // OpenMain and OpenAdditional show the running session. Closed shows the next
                // opening. Any other status adds no third row.
                if (currSessionStatus == SymbolSessionStatus.OpenMain || currSessionStatus == SymbolSessionStatus.OpenAdditional)
                {
                    Items.Add(new PropertyViewModel(LocalizeDictionary.GetLocalizedString("Strings", "currentSession"), currentStatusGroup.GetCurrentSessionTimeString(Config.Instance.Trading.TradeTimeKind)));
                }
                else if (currSessionStatus == SymbolSessionStatus.Closed)
                {
                    Items.Add(new PropertyViewModel(LocalizeDictionary.GetLocalizedString("Strings", "nextOpenSession"), currentStatusGroup.GetNextOpenSessionTimeString(Config.Instance.Trading.TradeTimeKind)));
                }
            }
        }

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            CopyToClipboard?.Invoke();
        }
        /// <summary>
        /// Returns an empty string when nothing is selected. Lines are joined with line breaks,
        /// with none leading or trailing.
        /// </summary>
        public string ToClipboardString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (SelectedItems.Count > 0)
            {
                foreach (PropertyViewModel item in SelectedItems)
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    sb.AppendFormat("{0}", item.Name);
                    sb.AppendFormat("\t{0}", item.Value);
                }
            }
            return sb.ToString();
        }
    }
}

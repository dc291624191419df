/*
 * Holds the earnings rows for one symbol, filtered by the annual and quarterly toggles, and
 * exports the selection as tab-separated text. Update takes the full earnings list and keeps the
 * records whose symbol and period pass. Toggling IsAnnual or IsQuarter raises NeedToUpdateItems
 * instead of refiltering, so the rows change only when Update runs again. HeaderUpperStr shows the
 * row count, and the copy command writes a header line and one line per selected row.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
	public class EarningsViewModel : CollectionViewModelBase<RecentEarningViewModel>
	{
		private bool _isLoading;

        private readonly DelegateCommand _copySelectionToClipboardCommand;


        /// <summary>
        /// Fired once per real change of either period toggle. Nothing in this class reloads the
        /// rows in response.
        /// </summary>
        public event Action NeedToUpdateItems;


        public EarningsViewModel()
		{
            // The copy command is enabled only while SelectedItems is non-empty.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }


        #region methods
        /// <summary>
        /// Clears and notifies only if there were rows, so repeated calls on an empty list raise
        /// nothing.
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
		/// Always starts from an empty list and always notifies at the end, so a null list or an
		/// empty symbol name leaves the view empty.
		/// </summary>
		public void Update(List<RecentEarning> earnings, string uniqueSymbolName)
		{
			Items.Clear();

			if ((earnings != null) && !string.IsNullOrEmpty(uniqueSymbolName))
			{
				foreach (var earning in earnings)
				{
					// Null records and records without a symbol fall out here, and the name
					// comparison is exact and case-sensitive.
					if (earning?.Symbol?.UniqueName == uniqueSymbolName)
					{
						// Both toggles are on by default, so a fresh instance keeps annual and
						// quarterly records. Turning IsQuarter off and calling Update again keeps
						// only records whose period matches the annual key, in any letter case.
						if ((_isAnnual && earning.Period.Equals(SymbolPropertiesViewModel.AnnualKey, StringComparison.InvariantCultureIgnoreCase)) ||
							(_isQuarter && earning.Period.Equals(SymbolPropertiesViewModel.QuarterKey, StringComparison.InvariantCultureIgnoreCase)))
						{
							Items.Add(new RecentEarningViewModel(earning));
						}
					}
				}
			}

			RaisePropertyChanged(nameof(Items));
			RaisePropertyChanged(nameof(HeaderUpperStr));
		}
		#endregion methods


		#region properties
		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				if (_isLoading == value)
					return;

				_isLoading = value;
				RaisePropertyChanged(nameof(IsLoading));
			}
		}

		public bool _isAnnual = true;
		/// <summary>
		/// Setting the same value again does nothing. A real change notifies the view and asks for
		/// a reload through NeedToUpdateItems.
		/// </summary>
		public bool IsAnnual
		{
			get => _isAnnual;
			set
			{
				if (_isAnnual != value)
				{
					_isAnnual = value;

					RaisePropertyChanged(nameof(IsAnnual));
					NeedToUpdateItems?.Invoke();
				}
			}
		}

		public bool _isQuarter = true;
		public bool IsQuarter
		{
			get => _isQuarter;
			set
			{
				if (_isQuarter != value)
				{
					_isQuarter = value;

					RaisePropertyChanged(nameof(IsQuarter));
					NeedToUpdateItems?.Invoke();
				}
			}
		}

		public bool ShowUpperStr => true;
		/// <summary>
		/// Counts every row regardless of date: 4 rows show "4", and no rows show an empty string.
		/// </summary>
		public string HeaderUpperStr
		{
			get
			{
				var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
				var count = Items.Count();
				if (count > 0)
				{
					return count.ToString();
				}

				return string.Empty;
			}
		}

        #region copy to clipboard
        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;

        /// <summary>
        /// Any exception from setting the clipboard is caught and dropped.
        /// </summary>
        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes 11 localized column names, then one line per selected row with the values in
        /// matching order. Dates and the year-ago change come from their preformatted string
        /// properties. Nothing selected gives an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "epsReportDate"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "period"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "actualEps"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "consensusEps"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "announceTime"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "numberOfEstimates"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "epsSurpriseDollar"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "fiscalPeriod"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "fiscalEndDate"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "yearAgo"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "yearAgoChangePercent"));

                foreach (var item in SelectedItems)
                {
                    // This is always true after the header, so each data row begins on a new line
                    // and the text ends without a trailing break.
                    if (sb.Length != 0)
                    {
                        sb.AppendLine();
                    }

                    sb.AppendFormat("{0}", item.EpsReportDateAsString);
                    sb.AppendFormat("\t{0}", item.Period);
                    sb.AppendFormat("\t{0}", item.ActualEps);
                    sb.AppendFormat("\t{0}", item.ConsensusEps);
                    sb.AppendFormat("\t{0}", item.AnnounceTime);
                    sb.AppendFormat("\t{0}", item.NumberOfEstimates);
                    sb.AppendFormat("\t{0}", item.EpsSurpriseDollar);
                    sb.AppendFormat("\t{0}", item.FiscalPeriod);
                    sb.AppendFormat("\t{0}", item.FiscalEndDateAsString);
                    sb.AppendFormat("\t{0}", item.YearAgo);
                    sb.AppendFormat("\t{0}", item.YearAgoChangePercentAsString);
                }
            }
            return sb.ToString();
        }
        #endregion copy to clipboard

		#endregion
	}
}

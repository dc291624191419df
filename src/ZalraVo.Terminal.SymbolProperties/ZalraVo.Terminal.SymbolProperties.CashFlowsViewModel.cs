/*
 * Holds the cash-flow rows shown for one symbol and exports the selected rows as tab-separated
 * text. A caller passes a full list of cash-flow records to Update, which rebuilds Items from the
 * records whose symbol matches and whose period passes the annual and quarterly toggles. Changing
 * either toggle does not refilter by itself. Instead it raises NeedToUpdateItems, so the rows
 * change only when Update runs again. HeaderUpperStr reports the row count, and the copy command
 * turns SelectedItems into a header line plus one line per row.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
	public class CashFlowsViewModel : CollectionViewModelBase<CashFlowViewModel>
	{
		private bool _isLoading;

		private readonly DelegateCommand _copySelectionToClipboardCommand;


		/// <summary>
		/// Raised after IsAnnual or IsQuarter actually changes value. The toggles take effect only
		/// on the next Update call, since Update is the only place they are read.
		/// </summary>
		public event Action NeedToUpdateItems;


		public CashFlowsViewModel()
		{
			// The copy command is enabled only while at least one row is selected.
			_copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
		}


		#region methods
		/// <summary>
		/// Empties the rows and raises change notifications only when there was something to
		/// remove, so clearing an empty list is silent.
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
		/// Rebuilds Items from scratch. A null list or an empty symbol name leaves the list empty,
		/// and the notifications for Items and HeaderUpperStr are raised in every case.
		/// </summary>
		public void Update(List<CashFlow> cashFlows, string uniqueSymbolName)
		{
			Items.Clear();

			if ((cashFlows != null) && !string.IsNullOrEmpty(uniqueSymbolName))
			{
				foreach (CashFlow cashFlow in cashFlows)
				{
					// Records that are null or lack a symbol are skipped, and the unique name must
					// match exactly, including letter case.
					if (cashFlow?.Symbol?.UniqueName == uniqueSymbolName)
					{
						// The period comparison ignores case. With both toggles off nothing
						// passes, and with both on a record passes if its period equals either
						// key.
						if ((_isAnnual && cashFlow.Period.Equals(SymbolPropertiesViewModel.AnnualKey, StringComparison.InvariantCultureIgnoreCase)) ||
							(_isQuarter && cashFlow.Period.Equals(SymbolPropertiesViewModel.QuarterKey, StringComparison.InvariantCultureIgnoreCase)))
						{
							Items.Add(new CashFlowViewModel(cashFlow));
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
		/// Row count as text for the header badge, or an empty string when there are no rows; for
		/// example, 3 rows give "3".
		/// </summary>
		public string HeaderUpperStr
		{
			get
			{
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
		/// Any exception from the clipboard call is caught and dropped, so a failed copy ends
		/// without an error reaching the caller.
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
		/// Builds tab-separated text: a header row of 17 localized column names, then one line per
		/// selected row with the same 17 values in the same order. Two selected rows give three
		/// lines with no trailing line break, and with nothing selected the result is empty.
		/// </summary>
		public string ToClipboardString()
		{
			StringBuilder sb = new StringBuilder();
			if (SelectedItems.Count > 0)
			{
				sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "period"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "netIncome"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "depreciation"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "changesInReceivables"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "changesInInventories"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "cashChange"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "cashFlow"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "capitalExpenditures"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "investments"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "investingActivityOther"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "totalInvestingCashFlows"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "DividendsPaid"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "netBorrowings"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "OtherFinancingCashFlows"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "cashFlowFinancing"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "ExchangeRateEffect"));

				foreach (var item in SelectedItems)
				{
					// The header has already filled the builder, so every data row starts on a new
					// line.
					if (sb.Length != 0)
					{
						sb.AppendLine();
					}

					sb.AppendFormat("{0}", item.ReportDateAsString);
					sb.AppendFormat("\t{0}", item.Period);
					sb.AppendFormat("\t{0}", item.NetIncome);
					sb.AppendFormat("\t{0}", item.Depreciation);
					sb.AppendFormat("\t{0}", item.ChangesInReceivables);
					sb.AppendFormat("\t{0}", item.ChangesInInventories);
					sb.AppendFormat("\t{0}", item.CashChange);
					sb.AppendFormat("\t{0}", item.CashFlow);
					sb.AppendFormat("\t{0}", item.CapitalExpenditures);
					sb.AppendFormat("\t{0}", item.Investments);
					sb.AppendFormat("\t{0}", item.InvestingActivityOther);
					sb.AppendFormat("\t{0}", item.TotalInvestingCashFlows);
					sb.AppendFormat("\t{0}", item.DividendsPaid);
					sb.AppendFormat("\t{0}", item.NetBorrowings);
					sb.AppendFormat("\t{0}", item.OtherFinancingCashFlows);
					sb.AppendFormat("\t{0}", item.CashFlowFinancing);
					sb.AppendFormat("\t{0}", item.ExchangeRateEffect);
				}
			}
			return sb.ToString();
		}
		#endregion copy to clipboard
		#endregion properties
	}
}

/*
 * Holds the dividend rows for one symbol and copies the selected rows to the clipboard as
 * tab-separated text. Update rebuilds Items from the records whose symbol matches, with no period
 * filter. HeaderUpperStr counts only the dividends dated now or later.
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
	public class DividendsViewModel : CollectionViewModelBase<DividendViewModel>
	{
		private bool _isLoading;

		private readonly DelegateCommand _copySelectionToClipboardCommand;


		public DividendsViewModel()
		{
			// Copy stays disabled until a row is selected.
			_copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
		}


		#region methods
		/// <summary>
		/// Notifies only when rows were actually removed.
		/// </summary>
		public void Clear()
		{
			if(Items.Count > 0)
			{
				Items.Clear();
				RaisePropertyChanged(nameof(Items));
				RaisePropertyChanged(nameof(HeaderUpperStr));
			}
		}

		/// <summary>
		/// Always empties Items first and always raises the two notifications, so a null list or an
		/// empty symbol name yields an empty view.
		/// </summary>
		public void Update(List<Dividend> dividends, string uniqueSymbolName)
		{
			Items.Clear();

			if ((dividends != null) && !string.IsNullOrEmpty(uniqueSymbolName))
			{
				foreach (var dividend in dividends)
				{
					if(dividend != null)
					{
						// Exact, case-sensitive match on the unique name. Records without a symbol
						// are skipped.
						if (dividend.Symbol?.UniqueName == uniqueSymbolName)
						{
							Items.Add(new DividendViewModel(dividend));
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

		public bool ShowUpperStr => true;
		public string HeaderUpperStr
		{
			get
			{
				// The current time is taken in the time kind set in the trading config.
				var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
				// Counts upcoming dividends only. With five rows of which two are dated at or
				// after now, the header shows "2"; with none it is empty.
				var count = Items.Count(d => d.Time >= now);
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
		/// Exceptions from the clipboard call are caught and dropped.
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
		/// Writes a header of four localized names (date, gross rate, tax, fee), followed by one
		/// line per selected row. The result is empty when nothing is selected.
		/// </summary>
		public string ToClipboardString()
		{
			StringBuilder sb = new StringBuilder();
			if (SelectedItems.Count > 0)
			{
				sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "grossRate"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "tax"));
				sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "fee"));

				foreach (var item in SelectedItems)
				{
					if (sb.Length != 0)
					{
						sb.AppendLine();
					}

					sb.AppendFormat("{0}", item.TimeAsString);
					sb.AppendFormat("\t{0}", item.GrossRateAsString);
					sb.AppendFormat("\t{0}", item.TaxAsString);
					sb.AppendFormat("\t{0}", item.FeeAsString);
				}
			}
			return sb.ToString();
		}
		#endregion copy to clipboard
		#endregion properties
	}
}

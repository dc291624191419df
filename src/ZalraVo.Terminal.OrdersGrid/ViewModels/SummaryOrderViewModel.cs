/*
 * Account-summary view model for the orders grid, built on AccountStateViewModel. UpdateFromModel
 * copies a new AccountState into the base properties and then raises change notifications for
 * every derived string, so bindings re-read the formatted values. Amounts are formatted with
 * DepoCurrencyFormat, and changing that format re-raises the formatted-amount notifications. Every
 * change to any property also re-raises IsCashLogic, SummaryAsString and AutoHideTradeCaption
 * through a self-subscribed handler. Column titles are read from localized resources once, in the
 * constructor.
 */
using System.Globalization;
using System.Text;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Core.Interfaces;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
	public class SummaryOrderViewModel : AccountStateViewModel, ITradingInfoViewModel, IClipboardSupportable
	{
		/// <summary>
		/// Starts as true, so the info counts as OK until UpdateFromModel passes false.
		/// </summary>
		private bool _isFinancialInfoOk = true;

		public SummaryOrderViewModel(AccountState model)
			: base(model)
		{
			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
			UpdateTitlesFromResources();
		}

		void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The handler is detached while it raises its three notifications so that they do not
			// call back into it. It is reattached afterwards.
			this.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);

			RaisePropertyChanged(nameof(IsCashLogic));
			RaisePropertyChanged(nameof(SummaryAsString));
			RaisePropertyChanged(nameof(AutoHideTradeCaption));

			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
		}

		public string ToClipboardString()
		{
			return SummaryAsString;
		}

		/// <summary>
		/// A null model throws. The values are copied first and the notifications raised after, so
		/// bound strings read the new values.
		/// </summary>
		public void UpdateFromModel(AccountState model, bool isFinancialInfoOk)
		{
			if (model == null)
				throw new System.ArgumentNullException("model");

			Balance = model.Balance;
			Equity = model.Equity;
			Margin = model.Margin;
			FreeMargin = model.FreeMargin;
			MarginLevel = model.MarginLevel;
			Commission = model.Commission;
			Rebate = model.Rebate;
			Swap = model.Swap;
			Profit = model.Profit;
			DepoCurrencyPrecision = model.DepoCurrencyPrecision;
			DepoCurrencyName = model.DepoCurrencyName;

			IsFinancialInfoOk = isFinancialInfoOk;

			RaisePropertyChanged(nameof(this.ProfitAsString));
			RaisePropertyChanged(nameof(this.CurrentProfitAsString));
			RaisePropertyChanged(nameof(this.CommissionAsString));
			RaisePropertyChanged(nameof(this.RebateAsString));
			RaisePropertyChanged(nameof(this.SwapAsString));
			RaisePropertyChanged(nameof(this.NetPLAsString));
			RaisePropertyChanged(nameof(this.IsCashLogic));
			RaisePropertyChanged(nameof(this.SummaryAsString));
			RaisePropertyChanged(nameof(this.AutoHideTradeCaption));
			RaisePropertyChanged(nameof(this.CreatedAsString));
		}

		/// <summary>
		/// Raises the same notifications as UpdateFromModel, apart from CreatedAsString, without
		/// copying new data.
		/// </summary>
		public void UpdateProperties()
		{
			RaisePropertyChanged(nameof(this.ProfitAsString));
			RaisePropertyChanged(nameof(this.CurrentProfitAsString));
			RaisePropertyChanged(nameof(this.CommissionAsString));
			RaisePropertyChanged(nameof(this.RebateAsString));
			RaisePropertyChanged(nameof(this.SwapAsString));
			RaisePropertyChanged(nameof(this.NetPLAsString));
			RaisePropertyChanged(nameof(this.IsCashLogic));
			RaisePropertyChanged(nameof(this.SummaryAsString));
			RaisePropertyChanged(nameof(this.AutoHideTradeCaption));
		}

		private MarginLevelState? _marginLevelState;
		public MarginLevelState? MarginLevelState
		{
			get { return _marginLevelState; }
			set
			{
				// Setting the same value again raises no notification.
				if (_marginLevelState == value)
					return;
				_marginLevelState = value;
				RaisePropertyChanged(() => MarginLevelState);
			}
		}

		public bool IsFinancialInfoOk
		{
			get { return _isFinancialInfoOk; }
			set
			{
				if (_isFinancialInfoOk != value)
				{
					_isFinancialInfoOk = value;
					this.RaisePropertyChanged(() => IsFinancialInfoOk);
				}
			}
		}

		protected override string DepoCurrencyFormat
		{
			get
			{
				return base.DepoCurrencyFormat;
			}
			set
			{
				// The notifications are raised only when the format changes. The list covers the
				// four amount strings and CurrentProfitAsString.
				if (DepoCurrencyFormat != value)
				{
					base.DepoCurrencyFormat = value;
					RaisePropertyChanged(nameof(this.ProfitAsString));
					RaisePropertyChanged(nameof(this.CurrentProfitAsString));
					RaisePropertyChanged(nameof(this.CommissionAsString));
					RaisePropertyChanged(nameof(this.RebateAsString));
					RaisePropertyChanged(nameof(this.SwapAsString));
				}
			}
		}

		/// <summary>
		/// The rounded values are formatted with the invariant culture, so the output does not
		/// follow the UI culture.
		/// </summary>
		public string ProfitAsString { get { return ProfitRounded.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); } }
		public string CommissionAsString { get { return CommissionRounded.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); } }
		public string RebateAsString { get { return RebateRounded.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); } }
		public string SwapAsString { get { return SwapRounded.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); } }

		public int MainSortOrder
		{
			get { return 2; }
		}

		protected string GrossPLTitle;
		protected string CommissionTitle;
		protected string RebateTitle;
		protected string SwapTitle;

		/// <summary>
		/// These titles are loaded only here, from the constructor, so they keep the language that
		/// was active when the object was created.
		/// </summary>
		private void UpdateTitlesFromResources()
		{
			GrossPLTitle = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "grossPL");
			CommissionTitle = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "commission");
			RebateTitle = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "rebate");
			SwapTitle = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "swap");
		}

		public const string GrossCommissionSwapNetSummaryAsStringPropertyName = "GrossCommissionSwapNetSummaryAsString";
		/// <summary>
		/// The result reads "Title: value" five times: the first entry is followed by two spaces,
		/// the rest by three, and the text keeps its trailing spaces. NetPLTitle and NetPLAsString
		/// come from the base class.
		/// </summary>
		public string GrossCommissionSwapNetSummaryAsString
		{
			get
			{
				var str = new StringBuilder();
				str.AppendFormat("{0}: {1}  ", GrossPLTitle, ProfitAsString);
				str.AppendFormat("{0}: {1}   ", CommissionTitle, CommissionAsString);
				str.AppendFormat("{0}: {1}   ", RebateTitle, RebateAsString);
				str.AppendFormat("{0}: {1}   ", SwapTitle, SwapAsString);
				str.AppendFormat("{0}: {1}   ", NetPLTitle, NetPLAsString);
				return str.ToString();
			}
		}

		public string CreatedAsString
		{
			get
			{
				return base.SummaryAllInOne;
			}
		}

		/// <summary>
		/// Returns the same text as ProfitAsString.
		/// </summary>
		public string CurrentProfitAsString
		{
			get
			{
				return ProfitAsString;
			}
		}
	}
}

/*
 * Wraps a SummaryOrderViewModel for a trade report footer, giving the account figures once as
 * preformatted strings and once as decimals. Neither class stores values: every getter reads the
 * current view model, so the footer always shows its latest state.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
	public class TradeReportFooterDataAsString
	{
		SummaryOrderViewModel _accountState;

		public TradeReportFooterDataAsString(SummaryOrderViewModel accountState)
		{
			_accountState = accountState;
		}

		public string Balance
		{
			get { return _accountState.BalanceAsString; }
		}

		public string NetPL
		{
			get { return _accountState.NetPLAsString; }
		}

		public string Equity
		{
			get { return _accountState.EquityAsString; }
		}

		public string FreeMargin
		{
			get { return _accountState.FreeMarginAsString; }
		}

		public string Margin
		{
			get { return _accountState.MarginAsString; }
		}

		public string MarginLevel
		{
			get { return _accountState.MarginLevelAsString; }
		}
	}

	public class TradeReportFooterDataAsDecimal
	{
		SummaryOrderViewModel _accountState;

		public TradeReportFooterDataAsDecimal(SummaryOrderViewModel accountState)
		{ 
			_accountState = accountState;
		}

		public decimal Balance
		{
			// Each decimal is taken from the raw model value with ToDecimalWithTrailingZeros,
			// using the account's deposit-currency precision.
			get { return _accountState.Model.Balance.ToDecimalWithTrailingZeros(_accountState.DepoCurrencyPrecision, true); }
		}

		public decimal NetPL
		{
			get { return _accountState.NetPlAsDecimal.ToDecimalWithTrailingZeros(_accountState.DepoCurrencyPrecision, true); }
		}

		public decimal Equity
		{
			get { return _accountState.Model.Equity.ToDecimalWithTrailingZeros(_accountState.DepoCurrencyPrecision, true); }
		}

		public decimal FreeMargin
		{
			get { return _accountState.Model.FreeMargin.ToDecimalWithTrailingZeros(_accountState.DepoCurrencyPrecision, true); }
		}

		public decimal Margin
		{
			get { return _accountState.Model.Margin.ToDecimalWithTrailingZeros(_accountState.DepoCurrencyPrecision, true); }
		}

		public decimal MarginLevel
		{
			get
			{
				// An infinite margin level gives 0. Any other value is scaled by 100 and passed to
				// RoundingTools.Floor with 2, so 1.5 becomes 150 before that call.
				if (!double.IsInfinity(_accountState.Model.MarginLevel))
					return RoundingTools.Floor((decimal)_accountState.Model.MarginLevel * 100, 2);
				return 0;
			}
		}
	}
}

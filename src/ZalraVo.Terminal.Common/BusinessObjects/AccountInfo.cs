/*
 * Carries the server-side view of a trading account, including identity, contact details, margin
 * figures, overdraft and token-commission settings, plus a per-currency asset list used by cash
 * accounts. Clone produces an independent copy: the Assets array and Throttling object are
 * duplicated rather than shared. UpdateBalance sends a balance change to a matching asset on cash
 * accounts, or to the single Balance on other account types. UpdateMarginLevelState converts a
 * notification type into a margin level state and keeps the previous state when the conversion
 * yields nothing.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	/// <summary>
	/// One currency holding of an account. Clone goes through the copy constructor, so every clone
	/// is a new instance.
	/// </summary>
	[Serializable, DataContract]
	public class ClientAssetInfo : ICloneable
    {
		[DataMember]
		public string Currency
        {
			get;
			set;
        }


		[DataMember]
		public double Balance
        {
			get;
			set;
        }


		[DataMember]
		public double TradeAmount
        {
			get;
			set;
        }


		[DataMember]
		public double LockedVolume
        {
			get;
			set;
        }


		/// <summary>
		/// Always computed as Balance minus LockedVolume, so 100 with 30 locked gives 70.
		/// TradeAmount plays no part in the result.
		/// </summary>
		[DataMember]
		public double AvailableVolume
        {
			get => Balance - LockedVolume;
			// Incoming values are ignored; the amount is always derived.
			private set { }
        }


		public ClientAssetInfo() { }

		/// <summary>
		/// AvailableVolume needs no copying because it is recomputed from the copied Balance and
		/// LockedVolume.
		/// </summary>
		public ClientAssetInfo(ClientAssetInfo ai)
        {
			this.Currency = ai.Currency;
			Balance = ai.Balance;
			TradeAmount = ai.TradeAmount;
			LockedVolume = ai.LockedVolume;
        }

		public object Clone()
        {
			return new ClientAssetInfo(this);
        }
	}

	[Serializable, DataContract]
	public class AccountInfo
	{
		[DataMember]
		public long AccountId { get; set; }
		[DataMember]
		public int Login { get; set; }
		[DataMember]
		public string Password { get; set; }
		[DataMember]
		public string InvestorPassword { get; set; }
		[DataMember]
		public string Group { get; set; }
		[DataMember]
		public AccountingType AccountingType { get; set; }
		[DataMember]
		public bool IsNewNetAccount { get; set; }
		[DataMember]
		public double Asset1 { get; set; }
		[DataMember]
		public double Asset2 { get; set; }
		[DataMember]
		public string Comment { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Email { get; set; }
		[DataMember]
		public string FirstName { get; set; }
		[DataMember]
		public string LastName { get; set; }
		[DataMember]
		public string Phone { get; set; }
		[DataMember]
		public string Country { get; set; }
		[DataMember]
		public string City { get; set; }
		[DataMember]
		public string Address { get; set; }
		[DataMember]
		public string ZipCode { get; set; }
		[DataMember]
		public DateTime RegistrationDate { get; set; }
		[DataMember]
		public bool Blocked { get; set; }
		[DataMember]
		public int Leverage { get; set; }
		[DataMember]
		public double? MarginCallLevel { get; set; }
		[DataMember]
		public double? StopOutLevel { get; set; }

		[DataMember]
		public decimal Balance { get; set; }
		[DataMember]
		public string BalanceCurrency { get; set; }
		[DataMember]
		public int BalanceCurrencyPrecision { get; set; }
		[DataMember]
		public decimal Equity { get; set; }
		[DataMember]
		public decimal Margin { get; set; }
		[DataMember]
		public decimal MarginLevel { get; set; }
		[DataMember]
		public bool IsValid { get; set; }
		[DataMember]
		public bool IsReadOnly { get; set; }

		[DataMember]
		public ClientAssetInfo[] Assets { get; set; }

		[DataMember]
		public string ReportCurrency { get; set; }


		[DataMember]
		public string TokenCommissionCurrency { get; set; }


		[DataMember]
		public int TokenCommissionCurrencyPrecision { get; set; }


		[DataMember]
		public double? TokenCommissionCurrencyDiscount { get; set; }


		[DataMember]
		public bool IsTokenCommissionEnabled { get; set; }


		[DataMember]
		public ClientThrottlingInfo Throttling { get; set; }


		[DataMember]
		public string OverdraftCurrency { get; set; }


		[DataMember]
		public int OverdraftCurrencyPrecision { get; set; }


		[DataMember]
		public double? MaxOverdraftAmount { get; set; }


		[DataMember]
		public double? UsedOverdraftAmount { get; set; }


		[DataMember]
		public MarginLevelState? MarginLevelState { get; set; }


		/// <summary>
		/// Starts AccountId at -1, whereas Reset sets it to 0, so the two values tell a new
		/// instance apart from a reset one.
		/// </summary>
		public AccountInfo()
		{
			AccountId = -1;
		}

		/// <summary>
		/// Builds a new instance from the listed properties. Each ClientAssetInfo is cloned into a
		/// new array, and Throttling is cloned when present, so later edits to those on the copy
		/// leave the source unchanged.
		/// </summary>
		public AccountInfo Clone()
		{
			return new AccountInfo
			{
				AccountId = AccountId,
				Login = Login,
				Password = Password,
				InvestorPassword = InvestorPassword,
				Group = Group,
				AccountingType = AccountingType,
				IsNewNetAccount = IsNewNetAccount,
				Asset1 = Asset1,
				Asset2 = Asset2,
				Comment = Comment,
				Name = Name,
				Email = Email,
				RegistrationDate = RegistrationDate,
				Blocked = Blocked,
				Leverage = Leverage,
				MarginCallLevel = MarginCallLevel,
				StopOutLevel = StopOutLevel,

				Balance = this.Balance,
				BalanceCurrency = BalanceCurrency,
				BalanceCurrencyPrecision = BalanceCurrencyPrecision,
				Equity = Equity,
				Margin = Margin,
				MarginLevel = MarginLevel,
				IsValid = IsValid,
				IsReadOnly = IsReadOnly,
				Assets = this.Assets != null ? this.Assets.Select(asset => (ClientAssetInfo)asset.Clone()).ToArray() : null,
				ReportCurrency = ReportCurrency,
				TokenCommissionCurrency = TokenCommissionCurrency,
				TokenCommissionCurrencyPrecision = TokenCommissionCurrencyPrecision,
				TokenCommissionCurrencyDiscount = TokenCommissionCurrencyDiscount,
				IsTokenCommissionEnabled = IsTokenCommissionEnabled,
				Throttling = Throttling == null ? null : (ClientThrottlingInfo)Throttling.Clone(),
				OverdraftCurrency = OverdraftCurrency,
				OverdraftCurrencyPrecision = OverdraftCurrencyPrecision,
				MaxOverdraftAmount = MaxOverdraftAmount,
				UsedOverdraftAmount = UsedOverdraftAmount,
				MarginLevelState = MarginLevelState,
			};
		}


		/// <summary>
		/// Clears only the id, the money figures and two flags. Currency, leverage, assets and
		/// contact fields keep their values.
		/// </summary>
		public void Reset()
		{
			AccountId = 0;
			Balance = 0.0m;
			Equity = 0.0m;
			Margin = 0.0m;
			MarginLevel = 0.0m;
			IsNewNetAccount = false;
			IsTokenCommissionEnabled = false;
		}


		/// <summary>
		/// Writes the core figures first. Token-commission details appear only when that feature is
		/// enabled, and overdraft amounts only when they are above zero, so a zero or null amount
		/// is left out. Each asset then goes on its own line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Id = {0}, Type = {1}, Leverage = {2}, Balance = {3}, Currency = {4}, Equity = {5}, Margin = {6}, MarginLevel = {7}, ReportCurrency = {8}, IsTokenCommissionEnabled = {9}", AccountId, AccountingType, Leverage, Balance, BalanceCurrency, Equity, Margin, MarginLevel, ReportCurrency, IsTokenCommissionEnabled);

			if (IsTokenCommissionEnabled)
				sb.AppendFormat(", TokenCommissionCurrency = {0}, TokenCommissionCurrencyDiscount = {1}", TokenCommissionCurrency, TokenCommissionCurrencyDiscount);

			if (MaxOverdraftAmount != null && MaxOverdraftAmount > 0)
				sb.AppendFormat(", MaxOverdraftAmount = {0}, OverdraftCurrency = {1}", MaxOverdraftAmount, OverdraftCurrency);

			if (UsedOverdraftAmount != null && UsedOverdraftAmount > 0)
				sb.AppendFormat(", UsedOverdraftAmount = {0}", UsedOverdraftAmount);

			if (MarginLevelState != null)
				sb.AppendFormat(", MarginLevelState = {0}", MarginLevelState);

			if (this.Assets != null)
            {
				foreach (var asset in this.Assets)
					sb.AppendFormat("{0}Asset.Currency = {1}, Asset.Balance = {2}", System.Environment.NewLine, asset.Currency, asset.Balance);
            }

			return sb.ToString();
		}

		/// <summary>
		/// For cash accounts only the first asset whose currency matches exactly is updated, and a
		/// currency with no matching asset changes nothing. Other account types store the double in
		/// Balance through GetDecimalOrDefault.
		/// </summary>
		public void UpdateBalance(string currency, double balance)
        {
			
			if (this.AccountingType == BusinessObjects.AccountingType.Cash)
            {
				foreach (var asset in this.Assets)
				{
					if (asset.Currency == currency)
					{
						asset.Balance = balance;
						break;
					}
				}
			}
			else
				this.Balance = balance.GetDecimalOrDefault();
		}

		/// <summary>
		/// Notification types that map to no state leave MarginLevelState unchanged instead of
		/// clearing it.
		/// </summary>
		public void UpdateMarginLevelState(NotificationType type)
        {
			var marginLevelState = type.GetMarginLevelState();

			if (marginLevelState != null)
				this.MarginLevelState = marginLevelState;
		}
	}
}

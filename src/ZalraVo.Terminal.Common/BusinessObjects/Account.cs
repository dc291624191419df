/*
 * Holds one saved terminal login as a data-contract record: login, server name, display details,
 * and a password kept only in encrypted form. The Password property encrypts on set and decrypts
 * on get through Windows data protection, while CryptedPassword exposes the stored cipher text
 * unchanged. The display properties build on each other: LoginPlusAccountId feeds
 * LoginPlusUserName and LoginInfo, and LoginPlusUserName feeds LoginFullInfo. Id is derived from
 * login and server name, so it changes whenever either of them changes.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	/// <summary>
	/// The serialized element names come from the DataMember names, not the field names, so the
	/// "Password" element carries the Base64 cipher text and never the plain password.
	/// </summary>
	[DataContract(Namespace="ZalraVo.Terminal", Name="Account")]
	public class Account
	{
		[DataMember(Name="Login")]
		private string _login = null;
		[DataMember(Name="Password")]
		private string _cryptedPassword = null;
		[DataMember(Name="Description")]
		private string _description = null;
		[DataMember(Name="UserName")]
		private string _userName = null;
		[DataMember(Name="ServerName")]
		private string _serverName = null;
		[DataMember(Name="AccountingType")]
		private string _accountingType = null;
		[DataMember(Name="Currency")]
		private string _currency = null;
		[DataMember(Name="Leverage")]
		private string _leverage = null;
		[DataMember(Name = "MarginCallLevel")]
		private double? _marginCallLevel = default;
		[DataMember(Name = "StopOutLevel")]
		private double? _stopOutLevel = default;
		[DataMember(Name = "AccountId")]
		private string _accountId = null;

		/// <summary>
		/// Hashes the UTF-32 bytes of "login/server" with SHA-1 and Base64-encodes the 20-byte
		/// digest into 28 characters. Two accounts with the same login and server get the same Id
		/// whatever their other fields hold.
		/// </summary>
		public string Id => Convert.ToBase64String(
				SHA1.Create().ComputeHash(
						Encoding.UTF32.GetBytes(string.Format("{0}/{1}", _login, _serverName))));


		public string Login
		{
			get { return _login; }
			set { _login = value; }
		}


		/// <summary>
		/// Encryption uses CurrentUser scope plus CryptoData.Entropy, so only the same Windows user
		/// can decrypt the value. Any failure in decoding or decrypting, including a null or empty
		/// stored value, makes the getter return an empty string. A failed set stores an empty
		/// string, which then makes IsValid false.
		/// </summary>
		public string Password
		{
			get
			{
				try
				{
					byte[] buffer = ProtectedData.Unprotect(Convert.FromBase64String(_cryptedPassword), CryptoData.Entropy, DataProtectionScope.CurrentUser);
					return Encoding.UTF32.GetString(buffer);
				}
				catch (Exception)
				{
					return string.Empty;
				}
			}
			set
			{
				try
				{
					byte[] buffer = ProtectedData.Protect(Encoding.UTF32.GetBytes(value), CryptoData.Entropy, DataProtectionScope.CurrentUser);
					_cryptedPassword = Convert.ToBase64String(buffer);
				}
				catch
				{
					_cryptedPassword = string.Empty;
				}
			}
		}


		/// <summary>
		/// Raw Base64 cipher text, read and written without encryption, so a stored secret can be
		/// copied between accounts.
		/// </summary>
		public string CryptedPassword
		{
			get { return _cryptedPassword; }
			set { _cryptedPassword = value; }
		}


		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}


		public string ServerName
		{
			get { return _serverName; }
			set { _serverName = value; }
		}


		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}


		public string AccountingType
		{
			get { return _accountingType; }
			set { _accountingType = value; }
		}


		public string Currency
		{
			get { return _currency; }
			set { _currency = value; }
		}


		public string Leverage
		{
			get { return _leverage; }
			set { _leverage = value; }
		}


		public double? MarginCallLevel
        {
			get { return _marginCallLevel; }
			set { _marginCallLevel = value; }
		}


		public double? StopOutLevel
        {
			get { return _stopOutLevel; }
			set { _stopOutLevel = value; }
		}


		public string AccountId
		{
			get { return _accountId; }
			set { _accountId = value; }
		}


		/// <summary>
		/// Prefixes the account id only when one is set and it differs from Login ignoring case:
		/// AccountId "A1" with Login "100" gives "A1 / 100", and "a1" with "A1" gives just the
		/// login.
		/// </summary>
		public string LoginPlusAccountId
		{
			get
			{
				if (!string.IsNullOrEmpty(AccountId) && !string.Equals(Login, AccountId, StringComparison.OrdinalIgnoreCase))
					return string.Format("{0} / {1}", AccountId, Login);

				return Login;
			}
		}



		public string LoginPlusUserName
		{
			get
			{
				var userName = string.IsNullOrEmpty(UserName) ? string.Empty : string.Format(": {0}", UserName);
				return string.Format("{0}{1}", LoginPlusAccountId, userName);
			}
		}


		/// <summary>
		/// Adds detail in steps. With no type it returns the bare login. A "Cash" type or a missing
		/// currency gives "[Cash]". With no leverage it adds the currency. Otherwise "Gross", "USD"
		/// and "100" give "... [Gross, USD, 1:100]".
		/// </summary>
		public string LoginInfo
		{
			get
			{
				if (string.IsNullOrEmpty(AccountingType))
					return LoginPlusAccountId;
				else if (string.IsNullOrEmpty(Currency) || AccountingType == "Cash")
					return string.Format("{0} [{1}]", LoginPlusAccountId, AccountingType);
				else if (string.IsNullOrEmpty(Leverage))
					return string.Format("{0} [{1}, {2}]", LoginPlusAccountId, AccountingType, Currency);
				else
					return string.Format("{0} [{1}, {2}, 1:{3}]", LoginPlusAccountId, AccountingType, Currency, Leverage);
			}
		}


		/// <summary>
		/// Uses the same tiers as LoginInfo but on top of LoginPlusUserName, so "100" with user
		/// "Bob" becomes "100: Bob [...]".
		/// </summary>
		public string LoginFullInfo
		{
			get
			{
				if (string.IsNullOrEmpty(AccountingType))
					return LoginPlusUserName;
				else if (string.IsNullOrEmpty(Currency) || AccountingType == "Cash")
					return string.Format("{0} [{1}]", LoginPlusUserName, AccountingType);
				else if (string.IsNullOrEmpty(Leverage))
					return string.Format("{0} [{1}, {2}]", LoginPlusUserName, AccountingType, Currency);
				else
					return string.Format("{0} [{1}, {2}, 1:{3}]", LoginPlusUserName, AccountingType, Currency, Leverage);
			}
		}

		/// <summary>
		/// Checks the stored cipher text rather than decrypting it, so a value that cannot be
		/// decrypted still counts as valid.
		/// </summary>
		public bool IsValid
		{
			get { return !string.IsNullOrEmpty(_login) && !string.IsNullOrEmpty(_cryptedPassword) && !string.IsNullOrEmpty(_serverName); }
		}


		public Account() { }


		/// <summary>
		/// Copies the cipher text directly rather than going through Password, so nothing is
		/// decrypted or encrypted again.
		/// </summary>
		public Account(Account account)
		{
			_login = account.Login;
			_cryptedPassword = account.CryptedPassword;
			_description = account.Description;
			_serverName = account.ServerName;
			_userName = account.UserName;
			_accountingType = account.AccountingType;
			_currency = account.Currency;
			_leverage = account.Leverage;
			_marginCallLevel = account.MarginCallLevel;
			_stopOutLevel = account.StopOutLevel;
			_accountId = account.AccountId;
		}


		public override string ToString()
		{
			return string.Format("{0}@{1}", _login, _serverName);
		}
	}
}

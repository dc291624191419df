/*
 * Defines the login records a terminal connects with. LoginInfo wraps an Account and a TradeServer
 * and forwards login, description, password and server name to the Account, so both objects see
 * the same values. AccountLoginInfo is the older flat form with its own encryption code, using the
 * same scheme and Id formula as Account. The two MobileQr classes are plain property bags whose
 * lowercase names match their serialized form.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	[Obsolete("The AccountLoginInfo is used only for backward compatibility. Use LoginInfo instead of it.")]
	public class AccountLoginInfo : ICloneable
	{
		private string _serverName = null;


		[DataMember]
		public string Login { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public string CryptedPassword { get; set; }
		[DataMember]
		public string ServerName { get { return _serverName; } set { _serverName = value; } }
		[XmlIgnore]
		public TradeSrv Server { get; set; }

		/// <summary>
		/// Uses the same formula as Account.Id, so an old record and a new one for the same login
		/// and server get the same Id.
		/// </summary>
		[DataMember]
		public string Id => Convert.ToBase64String(
				SHA1.Create().ComputeHash(
						Encoding.UTF32.GetBytes(string.Format("{0}/{1}", Login, ServerName))));

		/// <summary>
		/// Unlike Account.IsValid, this does not require a server name.
		/// </summary>
		[XmlIgnore]
		public bool IsValid { get { return !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(CryptedPassword); } }


		public AccountLoginInfo() { }
		public AccountLoginInfo(AccountLoginInfo acc)
		{
			Login = acc.Login;
			Description = acc.Description;
			CryptedPassword = acc.CryptedPassword;
			ServerName = acc.ServerName;
			Server = acc.Server;
		}

		public string GetPassword()
		{
			try
			{
				byte[] buffer = ProtectedData.Unprotect(Convert.FromBase64String(CryptedPassword), CryptoData.Entropy, DataProtectionScope.CurrentUser);
				return Encoding.UTF32.GetString(buffer);
			}
			catch { }
			return "";
		}

		public void SetPassword(string password)
		{
			try
			{
				byte[] buffer = ProtectedData.Protect(Encoding.UTF32.GetBytes(password), CryptoData.Entropy, DataProtectionScope.CurrentUser);
				CryptedPassword = Convert.ToBase64String(buffer);
			}
			catch
			{
				CryptedPassword = "";
			}
		}


		public object Clone()
		{
			return new AccountLoginInfo(this);
		}

		public override string ToString()
		{
			return string.Format("{0}@{1}", Login, Server);
		}
	}

	/// <summary>
	/// Every forwarding property reads through _account, so assigning a null Account makes them
	/// throw, although IsValid then returns false.
	/// </summary>
	public class LoginInfo : ICloneable
	{
		private Account _account = null;
		private TradeServer _server = null;


		public string Login { get { return _account.Login; } set { _account.Login = value; } }
		public string Description { get { return _account.Description; } set { _account.Description = value; } }
		public string CryptedPassword { get { return _account.CryptedPassword; } set { _account.CryptedPassword = value; } }
		public string ServerName { get { return _account.ServerName; } set { _account.ServerName = value; } }
		public Account Account { get { return _account; } set { _account = value; } }
		public TradeServer Server { get { return _server; } set { _server = value; } }

		public string Id => _account.Id;
		public string DeviceId { get; set; }
		public string AppSessionId { get; set; }

		/// <summary>
		/// Both parts must be present and valid. Account validity needs login, cipher text and
		/// server name.
		/// </summary>
		public bool IsValid { get { return _account != null && _account.IsValid && _server != null && _server.IsValid; } }


		public LoginInfo()
		{
			_account = new Account();
			_server = new TradeServer();
		}

		public LoginInfo(Account account, TradeServer server)
		{
			_account = account;
			_server = server;
		}

		/// <summary>
		/// Copies the Account into a new instance and shares the same TradeServer reference.
		/// DeviceId and AppSessionId are not carried over.
		/// </summary>
		public LoginInfo(LoginInfo acc)
		{
			_account = new Account(acc.Account);
			_server = acc._server;
			this.IsLoginFirstTime = acc.IsLoginFirstTime;
		}

		/// <summary>
		/// Decrypts through Account.Password, so a failure gives an empty string rather than an
		/// exception.
		/// </summary>
		public string GetPassword()
		{
			return _account.Password;
		}

		public void SetPassword(string password)
		{
			_account.Password = password;
		}

		public override string ToString()
		{
			return string.Format("{0}@{1}", Login, Server);
		}

		public bool IsLoginFirstTime { get; set; }


		public object Clone()
		{
			return new LoginInfo(this);
		}
	}

	public class MobileQrLoginInfo
	{
		public string type { get; set; }
		public MobileQrCreds creds { get; set; }
	}

	public class MobileQrCreds
	{
		public string tts { get; set; }
		public string login { get; set; }
		public string password { get; set; }
	}

}

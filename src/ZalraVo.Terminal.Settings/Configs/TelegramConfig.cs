/*
 * Holds Telegram notification settings: an enable flag, an encrypted bot token, a chat id and five
 * per-event notify switches. Each switch is a nullable serialized field. Its getter fills it with
 * the static default on first read, so a file lacking the field still yields a value and the next
 * save writes it out. The token is kept only in encrypted Base64 form and is decrypted on every
 * read of BotToken. IsValid combines that decrypted token with the parsed chat id.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class TelegramConfig
    {
        [DataMember(Name = "IsEnabled")]
        private bool? _isEnabled;
        [DataMember(Name = "BotToken")]
        private string _botCryptedToken;
        [DataMember(Name = "ChatId")]
        private string _chatId;

        private static bool _defaultIsEnabled = false;

        public bool IsEnabledForRegularAlerts
        {
            get
            {
                if (!_isEnabled.HasValue)
                    _isEnabled = _defaultIsEnabled;
                return _isEnabled.Value;
            }
            set => _isEnabled = value;
        }

        public string BotToken
        {
            get
            {
                try
                {
                    // Reverses the setter: Base64 text to bytes, DPAPI unprotect with the same
                    // entropy and current-user scope, then UTF-32 decoding. Data protected under a
                    // different Windows user cannot be unprotected here.
                    var bytes = ProtectedData.Unprotect(Convert.FromBase64String(_botCryptedToken), CryptoData.Entropy, DataProtectionScope.CurrentUser);
                    return Encoding.UTF32.GetString(bytes);
                }
                catch (Exception)
                {
                    // Any failure, including a null or corrupt stored value, reads as an empty
                    // token.
                    return String.Empty;
                }
            }
            set
            {
                try
                {
                    // A null value throws here and ends in the catch, which clears the stored
                    // token.
                    var phraseAsBytes = Encoding.UTF32.GetBytes(value);
                    byte[] encryptedData = ProtectedData.Protect(phraseAsBytes, CryptoData.Entropy, DataProtectionScope.CurrentUser);
                    _botCryptedToken = Convert.ToBase64String(encryptedData);
                }
                catch
                {
                    _botCryptedToken = String.Empty;
                }
            }
        }

        public string ChatId
        {
            get => _chatId;
            set => _chatId = value;
        }

        public long TokenLong
        {
            get
            {
                // Parses ChatId as a 64-bit number; text such as "abc" or an empty id gives 0.
                return long.TryParse(ChatId, out long id) ? id : 0;
            }
        }

        /// <summary>
        /// Both must hold: a non-empty decrypted token and a chat id that parses to a non-zero
        /// number.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(BotToken) && TokenLong != 0;

        #region Fields

        [DataMember(Name = "TelegramNotifyOfOrderModifications")]
        private bool? _notifyOfOrderModifications;
        [DataMember(Name = "TelegramNotifyOfOrderExecution")]
        private bool? _notifyOfOrderExecution;
        [DataMember(Name = "TelegramNotifyOfMarginCall")]
        private bool? _notifyOfMarginCall;
        [DataMember(Name = "TelegramNotifyOfMarginCallRevocation")]
        private bool? _notifyOfMarginCallRevocation;
        [DataMember(Name = "TelegramNotifyOfStopOut")]
        private bool? _notifyOfStopOut;

        /// <summary>
        /// Every per-event switch defaults to on, unlike the overall flag, which defaults to off.
        /// </summary>
        private static bool _defaultNotifyOfOrderModifications = true;
        private static bool _defaultNotifyOfOrderExecution = true;
        private static bool _defaultNotifyOfMarginCall = true;
        private static bool _defaultNotifyOfMarginCallRevocation = true;
        private static bool _defaultNotifyOfStopOut = true;

        #endregion

        public bool NotifyOfOrderModifications
        {
            get
            {
                // Reading fills the field, so a getter call changes what is serialized next.
                if (!_notifyOfOrderModifications.HasValue)
                    _notifyOfOrderModifications = _defaultNotifyOfOrderModifications;
                return _notifyOfOrderModifications.Value;
            }
            set => _notifyOfOrderModifications = value;
        }

        public bool NotifyOfOrderExecution
        {
            get
            {
                if (!_notifyOfOrderExecution.HasValue)
                    _notifyOfOrderExecution = _defaultNotifyOfOrderExecution;
                return _notifyOfOrderExecution.Value;
            }
            set => _notifyOfOrderExecution = value;
        }

        public bool NotifyOfMarginCall
        {
            get
            {
                if (!_notifyOfMarginCall.HasValue)
                    _notifyOfMarginCall = _defaultNotifyOfMarginCall;
                return _notifyOfMarginCall.Value;
            }
            set => _notifyOfMarginCall = value;
        }

        public bool NotifyOfMarginCallRevocation
        {
            get
            {
                if (!_notifyOfMarginCallRevocation.HasValue)
                    _notifyOfMarginCallRevocation = _defaultNotifyOfMarginCallRevocation;
                return _notifyOfMarginCallRevocation.Value;
            }
            set => _notifyOfMarginCallRevocation = value;
        }

        public bool NotifyOfStopOut
        {
            get
            {
                if (!_notifyOfStopOut.HasValue)
                    _notifyOfStopOut = _defaultNotifyOfStopOut;
                return _notifyOfStopOut.Value;
            }
            set => _notifyOfStopOut = value;
        }
    }
}

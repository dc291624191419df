/*
 * Stores e-mail notification settings in data-contract XML and splits the stored strings into the
 * parts a sender needs. The sender and recipient are each one string, a display name, then ", ",
 * then the address. The SMTP server is one string, host, then ":", then port. Static helpers parse
 * these strings and build them back. Flags are nullable, so an element missing from the file reads
 * as unset, and each flag getter fills in and keeps its static default on first read. The password
 * is kept only in its DPAPI-protected Base64 form.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Xml;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class EmailConfig : BaseConfig
    {
        /// <summary>
        /// Defaults used when a flag is unset: alerts and SSL start off, and every notification
        /// kind starts on.
        /// </summary>
        private static bool _defaultIsEnableSsl = false;
        private static bool _defaultIsEnabled = false;
        private static bool _defaultNotifyOfOrderModifications = true;
        private static bool _defaultNotifyOfOrderExecution = true;
        private static bool _defaultNotifyOfMarginCall = true;
        private static bool _defaultNotifyOfMarginCallRevocation = true;
        private static bool _defaultNotifyOfStopOut = true;
        /// <summary>
        /// Separators for the combined strings; the parsing and building helpers below must agree
        /// on them.
        /// </summary>
        private static string AddressSplitter = ", ";
        private static string SmtpSplitter = ":";

        /// <summary>
        /// Nullable so that an absent XML element can be told apart from an explicit false.
        /// </summary>
        [DataMember(Name = "IsEnabled")]
        private bool? _isEnabled = null;

        [DataMember(Name = "EmailSmtpServer")]
        private string _emailSmtpServer = null;

        [DataMember(Name = "EmailSmtpLogin")]
        private string _emailSmtpLogin = null;

        /// <summary>
        /// Holds the Base64 text of the protected password, not the plain password, under the XML
        /// name EmailPassword.
        /// </summary>
        [DataMember(Name = "EmailPassword")]
        private string _emailCryptedPassword = null;

        [DataMember(Name = "IsEnableSsl")]
        private bool? _isEnableSsl = null;

        [DataMember(Name = "EmailFrom")]
        private string _emailFrom = null;

        [DataMember(Name = "EmailTo")]
        private string _emailTo = null;

        [DataMember(Name = "EmailNotifyOfOrderModifications")]
        private bool? _notifyOfOrderModifications = null;

        [DataMember(Name = "EmailNotifyOfOrderExecution")]
        private bool? _notifyOfOrderExecution = null;

        [DataMember(Name = "EmailNotifyOfMarginCall")]
        private bool? _notifyOfMarginCall = null;

        [DataMember(Name = "EmailNotifyOfMarginCallRevocation")]
        private bool? _notifyOfMarginCallRevocation = null;

        [DataMember(Name = "EmailNotifyOfStopOut")]
        private bool? _notifyOfStopOut = null;

        /// <summary>
        /// Reading this writes the default into the field, so a later save stores an explicit
        /// value.
        /// </summary>
        public bool IsEnabledForRegularAlerts
        {
            get
            {
                if (!_isEnabled.HasValue)
                {
                    _isEnabled = _defaultIsEnabled;
                }

                return _isEnabled.Value;
            }
            set
            {
                _isEnabled = value;
            }
        }

        public string EmailSmtpServer
        {
            get
            {
                return _emailSmtpServer;
            }
            set
            {
                _emailSmtpServer = value;
            }
        }

        public string EmailSmtpLogin
        {
            get
            {
                return _emailSmtpLogin;
            }
            set
            {
                _emailSmtpLogin = value;
            }
        }

        public string EmailPassword
        {
            get
            {
                try
                {
                    // A null or malformed stored value, or one protected under another Windows
                    // user, makes these calls throw. The getter then returns an empty string.
                    byte[] cryptedBytes = System.Convert.FromBase64String(_emailCryptedPassword);
                    // CurrentUser scope ties the data to the Windows account that protected it.
                    // The entropy must be the same value the setter uses.
                    byte[] passwordBytes = ProtectedData.Unprotect(cryptedBytes, CryptoData.Entropy, DataProtectionScope.CurrentUser);
                    return Encoding.UTF32.GetString(passwordBytes);
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
            set
            {
                try
                {
                    // UTF-32 must match the decoding in the getter. A null value makes GetBytes
                    // throw, so an empty string is stored.
                    byte[] passwordBytes = Encoding.UTF32.GetBytes(value);
                    byte[] cryptedBytes = ProtectedData.Protect(passwordBytes, CryptoData.Entropy, DataProtectionScope.CurrentUser);
                    _emailCryptedPassword = Convert.ToBase64String(cryptedBytes);
                }
                catch
                {
                    _emailCryptedPassword = string.Empty;
                }
            }
        }

        public bool IsEnableSsl
        {
            get
            {
                if (!_isEnableSsl.HasValue)
                {
                    _isEnableSsl = _defaultIsEnableSsl;
                }

                return _isEnableSsl.Value;
            }
            set
            {
                _isEnableSsl = value;
            }
        }

        public string EmailFrom
        {
            get
            {
                return _emailFrom;
            }
            set
            {
                _emailFrom = value;
            }
        }

        public string EmailTo
        {
            get
            {
                return _emailTo;
            }
            set
            {
                _emailTo = value;
            }
        }

        /// <summary>
        /// Fills only SSL and IsEnabled here; the notify flags stay null until their getters are
        /// read.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (!_isEnableSsl.HasValue)
            {
                _isEnableSsl = _defaultIsEnableSsl;
            }

            if (!_isEnabled.HasValue)
            {
                _isEnabled = _defaultIsEnabled;
            }
        }

        /// <summary>
        /// After splitting on ", ", a single part containing "@" is taken as a bare address. Two
        /// parts mean name then address, and the second part must contain "@". Any other count
        /// returns an empty string. For example, a display name that itself contains ", " gives
        /// three parts.
        /// </summary>
        public static string GetEmailAddress(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            string[] strings = input.Split(new[] { AddressSplitter }, StringSplitOptions.None);

            if (strings.Length == 1 && strings[0].Contains("@"))
            {
                return strings[0].Trim();
            }
            else if (strings.Length == 2 && strings[1].Contains("@"))
            {
                return strings[1].Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first part only when the input splits into exactly two parts, so a bare
        /// address has no display name.
        /// </summary>
        public static string GetEmailDisplayName(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            string[] strings = input.Split(new[] { AddressSplitter }, StringSplitOptions.None);

            if (strings.Length == 2)
            {
                return strings[0].Trim();
            }

            return string.Empty;
        }

        public string EmailFromAddress
        {
            get
            {
                return GetEmailAddress(EmailFrom);
            }
        }

        public string EmailFromDisplayName
        {
            get
            {
                return GetEmailDisplayName(EmailFrom);
            }
        }

        public string EmailToAddress
        {
            get
            {
                return GetEmailAddress(EmailTo);
            }
        }

        public string EmailToDisplayName
        {
            get
            {
                return GetEmailDisplayName(EmailTo);
            }
        }

        public string SmtpHost
        {
            get
            {
                return GetSmtpHostByAddress(EmailSmtpServer);
            }
        }

        public int SmtpPort
        {
            get
            {
                return GetSmtpPortByAddress(EmailSmtpServer);
            }
        }

        /// <summary>
        /// Returns the trimmed text before the first ":". "host:587" gives "host", and a value
        /// without ":" comes back whole.
        /// </summary>
        public static string GetSmtpHostByAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return string.Empty;
            }

            string[] strings = address.Split(new[] { SmtpSplitter }, StringSplitOptions.None);
            if(strings.Length > 0)
            {
                return strings[0].Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Needs exactly two parts with an integer second part. "host:587" gives 587, while "host",
        /// "host:abc" or a value with two colons all give 0.
        /// </summary>
        public static int GetSmtpPortByAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return 0;
            }

            string[] strings = address.Split(new[] { SmtpSplitter }, StringSplitOptions.None);
            if (strings.Length == 2)
            {
                if (int.TryParse(strings[1].Trim(), out var port))
                {
                    return port;
                }
            }

            return 0;
        }

        /// <summary>
        /// Requires both addresses, a host and a nonzero port, so a server string without ":port"
        /// is invalid. The password is not checked.
        /// </summary>
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(EmailFromAddress) && !string.IsNullOrEmpty(EmailToAddress) && !string.IsNullOrEmpty(SmtpHost) && SmtpPort != 0; }
        }

        /// <summary>
        /// Like the other flags, reading it stores the default, true, into the field.
        /// </summary>
        public bool NotifyOfOrderModifications
        {
            get
            {
                if (!_notifyOfOrderModifications.HasValue)
                {
                    _notifyOfOrderModifications = _defaultNotifyOfOrderModifications;
                }

                return _notifyOfOrderModifications.Value;
            }
            set
            {
                _notifyOfOrderModifications = value;
            }
        }

        public bool NotifyOfOrderExecution
        {
            get
            {
                if (!_notifyOfOrderExecution.HasValue)
                {
                    _notifyOfOrderExecution = _defaultNotifyOfOrderExecution;
                }

                return _notifyOfOrderExecution.Value;
            }
            set
            {
                _notifyOfOrderExecution = value;
            }
        }

        public bool NotifyOfMarginCall
        {
            get
            {
                if (!_notifyOfMarginCall.HasValue)
                {
                    _notifyOfMarginCall = _defaultNotifyOfMarginCall;
                }

                return _notifyOfMarginCall.Value;
            }
            set
            {
                _notifyOfMarginCall = value;
            }
        }

        public bool NotifyOfMarginCallRevocation
        {
            get
            {
                if (!_notifyOfMarginCallRevocation.HasValue)
                {
                    _notifyOfMarginCallRevocation = _defaultNotifyOfMarginCallRevocation;
                }

                return _notifyOfMarginCallRevocation.Value;
            }
            set
            {
                _notifyOfMarginCallRevocation = value;
            }
        }

        public bool NotifyOfStopOut
        {
            get
            {
                if (!_notifyOfStopOut.HasValue)
                {
                    _notifyOfStopOut = _defaultNotifyOfStopOut;
                }

                return _notifyOfStopOut.Value;
            }
            set
            {
                _notifyOfStopOut = value;
            }
        }

        /// <summary>
        /// Inverse of the host and port parsers: ("host", 587) gives "host:587", and an empty host
        /// gives an empty string whatever the port.
        /// </summary>
        public static string GetSmtpAddressByHostPort(string host, int port)
        {
            return string.IsNullOrEmpty(host) ? string.Empty : $"{host}{SmtpSplitter}{port}";
        }

        /// <summary>
        /// Inverse of the address parsers. With only a name, the result is that name alone, which
        /// GetEmailAddress reads as one part without "@" and so as no address.
        /// </summary>
        public static string GetNamePlusAddressByNameAddress(string name, string address)
        {
            if(string.IsNullOrEmpty(name) && string.IsNullOrEmpty(address))
            {
                return string.Empty;
            }

            if(string.IsNullOrEmpty(name))
            {
                return address;
            }

            if(string.IsNullOrEmpty(address))
            {
                return name;
            }

            return $"{name}{AddressSplitter}{address}";
        }
    }
}

/*
 * Loads application branding, contact links and service endpoints from an XML file and builds
 * display strings from them. AppInfoLoader's static constructor reads the file once into a shared
 * Instance, and the static helpers such as GetCompanyInfo read that shared object rather than any
 * other AppInfo. Several endpoint properties store the raw value in a private field and return a
 * built-in default when that value is null or empty, so a blank XML element still gives a usable
 * value. Version text comes from the entry assembly, with fixed fallback text when it cannot be
 * read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Branding and service endpoints read from XML; getters with defaults cover values the file
    /// leaves empty.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// These static defaults are not written to or read from the XML, because XmlSerializer
        /// handles only instance members.
        /// </summary>
        public static readonly string DefaultDomainName = "Default";
        public static readonly string DefaultVersion = "1.5.0.0";
        public static readonly bool DefaultOpenLiveAccountUsingRegistrationWizard = false;
        public static readonly string DefaultEconomicDataServiceAddress = "https://findataapi.vendor.example";
        public static readonly string DefaultCryptoDataServiceAddress = "https://cryptodataapi.vendor.example";
        public static readonly string DefaultLogosCdnAddress = "https://downloads.vendor.example/download/logos/";

        /// <summary>
        /// Fallback used when the info file is missing or unreadable.
        /// </summary>
        public static AppInfo Default = new AppInfo
        {
            ApplicationType = UpdatesConfig.ApplicationType,
            DomainName = DefaultDomainName
        };

        /// <summary>
        /// Raw values from the XML. Getters with a default replace null or empty here, while the
        /// pass-through getters return null when the file omits the element.
        /// </summary>
        private string _domainName;
        private string _registrationServiceAddress;
        private string _liveRegistrationServiceAddress;
        private bool? _openLiveAccountUsingRegistrationWizard;
        private string _accountManagementServiceAddress;
        private string _pushNotificationsServiceAddress;
        private string _economicDataServiceAddress;
        private string _cryptoDataServiceAddress;
        private string _alertServiceAddress;
        private string _logosCdnAddress;

        public string ConfigVersion { get; set; }

        public string ApplicationType { get; set; }

        public string CompanyName { get; set; }

        public string CompanyAddress { get; set; }

        public string CompanyPhone1 { get; set; }

        public string CompanyPhone2 { get; set; }

        public string CompanyPhone3 { get; set; }

        public string CompanyPhone4 { get; set; }

        public string SupportMail { get; set; }

        public string SupportMailText { get; set; }

        public string WebLink { get; set; }

        public string WebLinkText { get; set; }

        public string ApiAddress { get; set; }

        public string BrandName { get; set; }

        public string WebTerminalLink { get; set; }

        public string AndroidTerminalLink { get; set; }

        public string iPhoneTerminalLink { get; set; }
        
        public string HuaweiTerminalLink { get; set; }

        public string CabinetWebLink { get; set; }

        public string OnlineKnowledgeBaseLink { get; set; }

        public string SubmitTicketLink { get; set; }

        public string DomainName
        {
            // An element written as an empty string counts as missing, so
            // `<DomainName></DomainName>` still yields "Default".
            get => string.IsNullOrEmpty(_domainName) ? DefaultDomainName : _domainName;
            set => _domainName = value;
        }

        public string RegistrationServiceAddress
        {
            get => _registrationServiceAddress;
            set => _registrationServiceAddress = value;
        }
        
        public string LiveRegistrationServiceAddress
        {
            get => _liveRegistrationServiceAddress;
            set => _liveRegistrationServiceAddress = value;
        }

        public bool OpenLiveAccountUsingRegistrationWizard
        {
            // The nullable field tells an absent setting apart from an explicit false.
            get => _openLiveAccountUsingRegistrationWizard ?? DefaultOpenLiveAccountUsingRegistrationWizard;
            set => _openLiveAccountUsingRegistrationWizard = value;
        }

        public string AccountManagementServiceAddress
        {
            get => _accountManagementServiceAddress;
            set => _accountManagementServiceAddress = value;
        }

        public string PushNotificationsServiceAddress
        {
            get => _pushNotificationsServiceAddress;
            set => _pushNotificationsServiceAddress = value;
        }
        public string EconomicDataServiceAddress
        {
            get => string.IsNullOrEmpty(_economicDataServiceAddress) ? DefaultEconomicDataServiceAddress : _economicDataServiceAddress;
            set => _economicDataServiceAddress = value;
        }

        public string CryptoDataServiceAddress
        {
            get => string.IsNullOrEmpty(_cryptoDataServiceAddress) ? DefaultCryptoDataServiceAddress : _cryptoDataServiceAddress;
            set => _cryptoDataServiceAddress = value;
        }

        public string AlertServiceAddress
        {
            get => _alertServiceAddress;
            set => _alertServiceAddress = value;
        }

        public string LogosCdnAddress
        {
            get => string.IsNullOrEmpty(_logosCdnAddress) ? DefaultLogosCdnAddress : _logosCdnAddress;
            set => _logosCdnAddress = value;
        }

        public string Version => Assembly.GetEntryAssembly()?.GetName()?.Version?.ToString() ?? DefaultVersion;

        public string GetAppId()
        {
            // Goes through the DomainName getter, so a blank domain becomes "Default" here as
            // well.
            return GetAppId(DomainName);
        }

        public string GetAppId(string domainName)
        {
            return $"winterminal:{domainName}:{Version}";
        }

        /// <summary>
        /// Gives "Name (link)", or just the name when the link is empty, or "" when the name is
        /// empty even if a link exists.
        /// </summary>
        public static string GetCompanyInfo()
        {
            string result = "";
            string sub_str = "";

            // Reads the loader's shared instance, so the result reflects the loaded file, or
            // Default when loading fails.
            string company_name = AppInfoLoader.Instance.CompanyName;
            string web_link_text = AppInfoLoader.Instance.WebLinkText;

            if (!string.IsNullOrEmpty(company_name))
            {
                result += company_name;
                // The bracket part is prepared only when a name exists; otherwise sub_str stays ""
                // and the later append adds nothing.
                sub_str = " (" + web_link_text + ")";
            }

            if (!string.IsNullOrEmpty(web_link_text))
                result += sub_str;

            return result;
        }

        /// <summary>
        /// The address is shown in brackets only when it is non-empty and differs from the name.
        /// </summary>
        public static string GetServerInfo(LoginInfo loginInfo)
        {
            string result = "";
            string sub_str = "";

            // A null loginInfo or Server leaves both values null, and the method returns "".
            string server_name = loginInfo?.Server?.Name;
            string server_link = loginInfo?.Server?.Address;

            if (!string.IsNullOrEmpty(server_name))
            {
                result += server_name;
                // Example: name "Main" with address "srv" gives "Main (srv)", while name "Main"
                // with address "Main" gives just "Main".
                sub_str = " (" + server_link + ")";
            }

            // When the name is empty, sub_str is still "", so an address alone never appears in
            // the result.
            if (!string.IsNullOrEmpty(server_link) && server_name != server_link)
                result += sub_str;

            return result;
        }

        /// <summary>
        /// Cash accounts show only account and type; others add currency and leverage as "1:N".
        /// </summary>
        public static string GetAccountInfo(AccountInfo accountInfo, string account, string accountType, string accountCurrency, string accountLiverage)
        {
            // accountInfo must be non-null. Only its AccountingType is read, and every displayed
            // text comes from the other parameters.
            if (accountInfo.AccountingType == AccountingType.Cash)
            {
                return string.Format("{0} ({1})", account, accountType);
            }
            else
            {
                // Example: "123", "Real", "USD", "100" give "123 (Real, USD, 1:100)".
                return string.Format("{0} ({1}, {2}, 1:{3})", account, accountType, accountCurrency, accountLiverage);
            }
        }

        /// <summary>
        /// Static, so it is not serialized. It builds the text on every read instead of caching it,
        /// so a change of language shows up on the next access.
        /// </summary>
        public static string AppVersion
        {
            get
            {
                try
                {
                    // The localized template receives major, minor and build as arguments 0, 1 and
                    // 2; the revision number is not used.
                    var app = Assembly.GetEntryAssembly();
                    // Any failure, such as a missing entry assembly or format string, falls back
                    // to the fixed text.
                    return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrVersionWithBuild"), app.GetName().Version.Major, app.GetName().Version.Minor, app.GetName().Version.Build);
                }
                catch
                {
                    return "Version: 0.0 Build 0000";
                }
            }
        }
    }

    /// <summary>
    /// The static constructor runs once, before the first access to Instance, so the file is read
    /// at most once per process.
    /// </summary>
    public static class AppInfoLoader
    {
        /// <summary>
        /// A public mutable field: assigning it replaces the info for every later reader.
        /// </summary>
        public static AppInfo Instance;

        static AppInfoLoader()
        {
            Load();
        }

        /// <summary>
        /// Every read error is swallowed here, unlike AppDataLoader, so a bad file silently gives
        /// AppInfo.Default.
        /// </summary>
        private static void Load()
        {
            try
            {
                // A missing file is not treated as an error. Instance stays null, and the finally
                // block installs Default.
                var path = Config.AppInfoFilePath;

                if (File.Exists(path))
                {
                    // Elements map to public read/write properties. Properties whose elements are
                    // absent keep their fields null, and the defaulting getters cover that case.
                    var serializer = new XmlSerializer(typeof(AppInfo));
                    using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                        Instance = (AppInfo)serializer.Deserialize(fileStream);
                }
            }
            catch
            {
            }
            finally
            {
                // Shares the static Default instance, so later changes to Instance also change
                // AppInfo.Default.
                if (Instance == null)
                    Instance = AppInfo.Default;
            }
        }
    }
}

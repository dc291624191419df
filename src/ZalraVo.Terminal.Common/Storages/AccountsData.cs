/*
 * AccountsDataStorage stores trading account login records keyed by login name and builds two
 * context menus: one for the storage node and one for each account. It also keeps the company name
 * and the two web addresses last copied from a TradeServer through Update. Update reports whether
 * any of those values changed, and the company name it stores is used in the "Open Web Terminal"
 * menu descriptions. Commands holds command name strings, several of which equal the Name values
 * of the account menu items built here.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Storages
{
    /// <summary>
    /// The storage's name, description, icons and visibility are set in the constructor through
    /// fields of the TypeDataStorage base class; account objects are stored through the base Put
    /// and Get.
    /// </summary>
    public class AccountsDataStorage : TypeDataStorage
    {
        private readonly IServiceInfoProvider _serviceInfoProvider;

        public AccountsDataStorage(IServiceInfoProvider serviceInfoProvider)
        {
            // Every instance starts with _isShow set to true; this constructor does not take it as
            // a parameter.
            _isShow = true;

            _storageName = "Accounts";
            _storageDesc = "Storage. Holds trading accounts";

            _storagePicName = "navigatr_icon_account";
            _storageItemPicName = "navigatr_icon_account_user";
            _serviceInfoProvider = serviceInfoProvider;
        }

        /// <summary>
        /// Builds a new one-item array on every read. CompanyName is set only by Update, so until
        /// Update copies a non-empty name the description is just "Web Terminal".
        /// </summary>
        public override IEnumerable<FunctionMenuItem> ParentFunctions
        {
            get
            {
                return new[]
                {
                    new FunctionMenuItem()
                    {
                        Name = "Open Web Terminal",
                        Description = !string.IsNullOrEmpty(CompanyName) ? string.Format("{0} Web Terminal", CompanyName) : "Web Terminal"
                    }
                };
            }
        }

        /// <summary>
        /// Builds a new list on every read, so changes in service availability show up the next
        /// time the menu is read.
        /// </summary>
        public override IEnumerable<FunctionMenuItem> ItemsFunctions
        {
            get
            {
                // Order: Login, Delete, the "-" entry, then Edit Account and Add Funds when their
                // services are available, then Open Web Terminal and Share via QR code. The list
                // holds 5 to 7 items; 6 is only its starting capacity.
                var result = new List<FunctionMenuItem>(6)
                {
                    new FunctionMenuItem() { Name = "Login", Description = "login", InputGestureText = "F4" },
                    new FunctionMenuItem() { Name = "Delete", Description = "delete" },
                    new FunctionMenuItem() { Name = "-", Description = "-" }
                };
                if (_serviceInfoProvider.IsAccountManagementServiceAvailable)
                {
                    result.Add(new FunctionMenuItem() { Name = "Edit Account", Description = "editAccount"});
                }
                if (_serviceInfoProvider.IsAccountFundingServiceAvailable)
                {
                    result.Add(new FunctionMenuItem() { Name = "Add Funds", Description = "addFunds"});
                }
                result.Add(new FunctionMenuItem()
                {
                    Name = "Open Web Terminal",
                    Description = !string.IsNullOrEmpty(CompanyName) ? string.Format("{0} Web Terminal", CompanyName) : "Web Terminal"
                });
                result.Add(new FunctionMenuItem()
                {
                    Name = "Share via QR code", Description = "shareViaQrCode"
                });
                return result.ToArray();
            }
        }

        /// <summary>
        /// Changed only by Update. It stays null until a TradeServer is applied.
        /// </summary>
        public string CompanyName { get; private set; }

        public string WebTerminalAddress { get; private set; }

        public string WebCabinetAddress { get; private set; }

        /// <summary>
        /// Compares each of four values with string equality and copies any that differ. It returns
        /// true if at least one changed. A null tradeServer changes nothing and returns false, and
        /// so does a server whose values already match.
        /// </summary>
        public bool Update(TradeServer tradeServer)
        {
            bool sendUpdateEvents = false;
            if (tradeServer != null)
            {
                if (StorageDescription != tradeServer.TradeServerDescription)
                {
                    StorageDescription = tradeServer.TradeServerDescription;
                    sendUpdateEvents = true;
                }

                if (CompanyName != tradeServer.CompanyName)
                {
                    CompanyName = tradeServer.CompanyName;
                    sendUpdateEvents = true;
                }

                if (WebTerminalAddress != tradeServer.WebTerminalAddress)
                {
                    WebTerminalAddress = tradeServer.WebTerminalAddress;
                    sendUpdateEvents = true;
                }

                if (WebCabinetAddress != tradeServer.WebCabinetAddress)
                {
                    WebCabinetAddress = tradeServer.WebCabinetAddress;
                    sendUpdateEvents = true;
                }
            }

            return sendUpdateEvents;
        }

        /// <summary>
        /// Uses each account's Login as its key. A null sequence throws when the foreach starts.
        /// </summary>
        public void Import(IEnumerable<LoginInfo> accounts)
        {
            foreach (var account in accounts)
                Put(account.Login, account);
        }

        /// <summary>
        /// Forwards to the base Put with false as its third argument and returns the base result.
        /// </summary>
        public bool Put(string objectName, LoginInfo storeObject)
        {
            return base.Put(objectName, storeObject, false);
        }

        /// <summary>
        /// A stored object that is not a LoginInfo makes the cast throw InvalidCastException, while
        /// a null from the base lookup stays null.
        /// </summary>
        public LoginInfo Get(string objectName)
        {
            return (LoginInfo)base.Get(objectName);
        }

        /// <summary>
        /// OfType skips null entries and entries that are not LoginInfo, and it returns a new list
        /// each call.
        /// </summary>
        public List<LoginInfo> ExportAll()
        {
            return Values.OfType<LoginInfo>().ToList();
        }
    }

    /// <summary>
    /// LoginCommand, DeleteCommand, EditAccountCommand, AddFundsCommand, OpenWebTerminalCommand and
    /// ShareViaQrCodeCommand match the Name values in AccountsDataStorage.ItemsFunctions. The demo,
    /// live and favorites commands do not appear in those menus.
    /// </summary>
    public class Commands
    {
        public const string LoginCommand = "Login";

        public const string DeleteCommand = "Delete";

        public const string OpenDemoAccountCommand = "Open Demo Account";

        public const string OpenLiveAccountCommand = "Open Live Account";

        public const string EditAccountCommand = "Edit Account";

        public const string AddFundsCommand = "Add Funds";

        public const string OpenWebTerminalCommand = "Open Web Terminal";

        public const string ShareViaQrCodeCommand = "Share via QR code";

        public const string AddToFavoritesCommand = "Add to Favorites";

        public const string DeleteFromFavoritesCommand = "Delete from Favorites";
    }
}

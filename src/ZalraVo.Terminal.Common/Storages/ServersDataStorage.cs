/*
 * Keeps saved logins as a two-level tree: one child AccountsDataStorage per server name, each
 * holding LoginInfo entries keyed by login. Because the base Put subscribes to each child's update
 * event, changes inside a server's child storage are raised by this storage too. It also builds
 * the item menu, adding entries only for the services that the IServiceInfoProvider reports as
 * available.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Storages
{
    public class ServersDataStorage : TypeDataStorage
    {
        /// <summary>
        /// Passed on to each AccountsDataStorage created in Put, and read again each time the menu
        /// is built.
        /// </summary>
        private readonly IServiceInfoProvider _serviceInfoProvider;

        public const string DefaultStorageName = "Server's Accounts";

        public ServersDataStorage(IServiceInfoProvider serviceInfoProvider)
        {
            _storageName = DefaultStorageName;
            _storageDesc = "accounts";
            _isShow = true;
            _storagePicName = "navigatr_icon_account";
            _storageItemPicName = "navigatr_icon_server_demo";
            IsExpandedByDefault = true;
            _serviceInfoProvider = serviceInfoProvider;
        }

        /// <summary>
        /// Null instead of the base class's empty array, so this storage offers no parent-level
        /// menu entries.
        /// </summary>
        public override IEnumerable<FunctionMenuItem> ParentFunctions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Built anew on each read, so service availability is checked every time. With all
        /// services available, the order is Login, Delete, the "-" item, Open Demo Account, Open
        /// Live Account, Edit Account, Add Funds.
        /// </summary>
        public override IEnumerable<FunctionMenuItem> ItemsFunctions
        {
            get
            {
                var menuItemList = new List<FunctionMenuItem>(6)
                {
                    new FunctionMenuItem() { Name = "Login", Description = "login", InputGestureText = "F4" },
                    new FunctionMenuItem() { Name = "Delete", Description = "delete" },
                    new FunctionMenuItem() { Name = "-", Description = "-" },
                };

                if (_serviceInfoProvider.IsDemoRegistraionServiceAvailable)
                    menuItemList.Add(new FunctionMenuItem() { Name = "Open Demo Account", Description = "openDemoAccount", InputGestureText = "Alt+O" });

                menuItemList.Add(new FunctionMenuItem() { Name = "Open Live Account", Description = "openLiveAccount", InputGestureText = "Shift+O" });

                if (_serviceInfoProvider.IsAccountManagementServiceAvailable)
                    menuItemList.Add(new FunctionMenuItem() { Name = "Edit Account", Description = "editAccount" });

                if (_serviceInfoProvider.IsAccountFundingServiceAvailable)
                    menuItemList.Add(new FunctionMenuItem() { Name = "Add Funds", Description = "addFunds" });

                return menuItemList.ToArray();
            }
        }
        
        /// <summary>
        /// Adds each login through Put, so a server's child storage is created on first use and an
        /// update event fires for each login.
        /// </summary>
        public void Import(IEnumerable<LoginInfo> logins)
        {
            foreach (var login in logins)
            {
                Put(login);
            }
        }

        /// <summary>
        /// For an unseen server, creates its AccountsDataStorage, fills it from login.Server and
        /// stores it under ServerName. The login is then stored under its Login name. If the server
        /// key holds something other than an AccountsDataStorage, the login is not stored; true is
        /// returned in every case.
        /// </summary>
        public virtual bool Put(LoginInfo login, bool needToExpand = false)
        {
            AccountsDataStorage accountsDataStorage;
            if (!IsItemExist(login.ServerName))
            {
                accountsDataStorage = new AccountsDataStorage(_serviceInfoProvider)
                    { StorageName = login.ServerName };
                accountsDataStorage.Update(login.Server);
                Put(login.ServerName, accountsDataStorage);
            }
            else
            {
                accountsDataStorage = Get(login.ServerName) as AccountsDataStorage;
            }

            accountsDataStorage?.Put(login.Login, login, needToExpand);
            return true;
        }

        public IEnumerable<LoginInfo> ExportAll()
        {
            // Flattens every server's logins into one sequence. Evaluation is deferred, so each
            // child's Values is read only when the result is enumerated.
            return Values.OfType<AccountsDataStorage>().SelectMany(accStorage => accStorage.Values.Cast<LoginInfo>());
        }

        /// <summary>
        /// Raises this storage's update event only when the server's storage exists and its Update
        /// reports a change.
        /// </summary>
        public void UpdateAccountsDataStorage(string serverName, TradeServer tradeServer)
        {
            var accountsDataStorage = Get(serverName) as AccountsDataStorage;
            if (accountsDataStorage != null && accountsDataStorage.Update(tradeServer))
                InvokeOnDataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
        }
    }
}

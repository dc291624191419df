/*
 * Routes the navigator grid's menu events to the registration wizards, the account web sites, the
 * favorites storage and the QR-code popup. A menu press carries a function name, a storage path
 * and an item name. Account commands turn the path into a storage with GetNavigatorStorage and
 * read the item from it as a LoginInfo. The QR popup's code is set on a share or a refresh, and
 * cleared when its timer elapses or the popup closes. The three availability flags only report
 * which service addresses the app info holds.
 */
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Navigator;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal
{
    /// <summary>
    /// The receivers of the navigator's menus and the registration entries of the File menu.
    /// </summary>
    public partial class ClientLite
    {
        /// <summary>
        /// Each of these three flags is true only when AppInfoLoader holds a non-empty address for
        /// that service; null and "" both count as unavailable.
        /// </summary>
        public bool IsRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress);

        public bool IsLiveRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.LiveRegistrationServiceAddress);

        public bool IsAccountManagementWizardAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress);

        private void OpenRegistrationWizardDialog()
        {
            ViewModel.OnOpenAccountCommand();
        }

        private void OpenLiveRegistrationWizardDialog()
        {
            ViewModel.OnOpenLiveAccountCommand();
        }

        /// <summary>
        /// Only the two account actions are handled; any other root action does nothing.
        /// </summary>
        private void navigatorGrid_OnRootContextMenuActionEvent(RootContextMenuActions rootAction)
        {
            switch (rootAction)
            {
                case RootContextMenuActions.OpenDemoAccount:
                    OpenRegistrationWizardDialog();
                    break;
                case RootContextMenuActions.OpenLiveAccount:
                    OpenLiveRegistrationWizardDialog();
                    break;
            }
        }

        /// <summary>
        /// The function names are those of the storages' menus (Commands). Account functions find
        /// the login in the storage whose path the item carries.
        /// </summary>
        private void navigatorGrid_OnMenuButtonPressedEvent(RunCommandParameters runParams)
        {
            if (runParams == null)
                return;

            switch (runParams.Function)
            {
                case Commands.LoginCommand:
                    // The login is null when the path resolves to no storage or the item is not a
                    // LoginInfo, and then no dialog opens.
                    var login = GetNavigatorLogin(runParams);
                    if (login != null)
                        DisplayLoginDialog(login, false);
                    break;
                case Commands.DeleteCommand:
                    var storage = GetNavigatorStorage(runParams.Storage);
                    // Nothing is removed when the storage cannot be found or the user answers
                    // anything but Yes; the prompt reads as the localized "delete" word, then the
                    // item, then "?", e.g. "... 1001?".
                    if (storage != null && MessageBox.Show(this, string.Format("{0} {1}?", LocalizeDictionary.GetLocalizedString("Strings", "delete"), runParams.Item),
                            Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        storage.Remove(runParams.Item);
                    break;
                case Commands.OpenDemoAccountCommand:
                    OpenRegistrationWizardDialog();
                    break;
                case Commands.OpenLiveAccountCommand:
                    OpenLiveRegistrationWizardDialog();
                    break;
                case Commands.EditAccountCommand:
                    // Unlike the login case, the login is passed on without a null check, so an
                    // unresolved storage or item reaches the view model as null.
                    ViewModel.OpenAccountManagementSite(GetNavigatorLogin(runParams), null, false);
                    break;
                case Commands.AddFundsCommand:
                    ViewModel.OpenAccountFundingSite(GetNavigatorLogin(runParams));
                    break;
                case Commands.OpenWebTerminalCommand:
                    MenuWebTerminalClick(this, new RoutedEventArgs());
                    break;
                case Commands.ShareViaQrCodeCommand:
                    // The code is set before the timer starts and the popup opens, so the popup
                    // never opens with an empty or stale code.
                    OnViewModel_RefreshQrCode(runParams);
                    ViewModel.StartQrCodeTimer(runParams);
                    QrCodePopup.IsOpen = true;
                    break;
                case Commands.AddToFavoritesCommand:
                    // A favorite is keyed by the pair of storage path and item name; removal
                    // builds the same pair.
                    _controller.GetFavoritesDataStorage().Put(new FavoriteFullItemName { Storage = runParams.Storage, Item = runParams.Item });
                    break;
                case Commands.DeleteFromFavoritesCommand:
                    _controller.GetFavoritesDataStorage().Remove(new FavoriteFullItemName { Storage = runParams.Storage, Item = runParams.Item });
                    break;
            }
        }

        /// <summary>
        /// A storage path such as "Server's Accounts/Demo Server" is walked from the top storage
        /// of that name.
        /// </summary>
        private ITypeDataStorage GetNavigatorStorage(string storagePath)
        {
            // A null or empty path gives null, so GetNavigatorLogin gives null too.
            if (string.IsNullOrEmpty(storagePath))
                return null;

            // "Server's Accounts/Demo Server" splits into ["Server's Accounts", "Demo Server"].
            // The first name picks the top storage, and only TypeDataStorage instances are
            // searched; if two share the name, FirstOrDefault takes the first.
            var names = storagePath.Split('/');
            var root = _controller.GetDataStorages().OfType<TypeDataStorage>().FirstOrDefault(s => s.StorageName == names[0]);
            // A one-name path, e.g. "Server's Accounts", returns the top storage itself without
            // walking.
            if (root == null || names.Length == 1)
                return root;

            // The remaining names, here ["Demo Server"], are walked below the root; a name that is
            // not found gives null.
            return TypeDataStorage.IsHierarchyStorageItemExist(root, names.Skip(1).ToArray(), out var storage) ? storage : null;
        }

        private LoginInfo GetNavigatorLogin(RunCommandParameters runParams)
        {
            // A missing storage short-circuits to null, and "as" gives null when the stored item
            // is not a LoginInfo.
            return GetNavigatorStorage(runParams.Storage)?.Get(runParams.Item) as LoginInfo;
        }

        /// <summary>
        /// The QR code shares the account's server and login; a refresh shows it again and the
        /// countdown restarts.
        /// </summary>
        private void OnViewModel_RefreshQrCode(RunCommandParameters runParams)
        {
            var login = GetNavigatorLogin(runParams);
            // Server address "srv" and login "1001" give "srv/1001"; a null Server concatenates as
            // empty, giving "/1001". A null login clears the code.
            QrCodePopupBarCode.EditValue = login == null ? null : login.Server?.Address + "/" + login.Login;
        }

        private void OnViewModel_QrCodeTimerElapsed()
        {
            // An expired code is no longer shown; the refresh button brings a new one.
            QrCodePopupBarCode.EditValue = null;
        }

        private void QrCodePopup_Closed(object sender, System.EventArgs e)
        {
            // The code is cleared as well, so none of the closed account's data stays in the bar
            // code control.
            ViewModel.QrCodeWindowClosed();
            QrCodePopupBarCode.EditValue = null;
        }
    }
}

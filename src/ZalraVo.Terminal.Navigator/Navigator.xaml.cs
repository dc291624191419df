/*
 * Builds a WPF navigation tree from a set of hierarchical data storages, plus a separate favorites
 * tree, and turns context-menu choices into RunCommandParameters raised through
 * OnMenuButtonPressedEvent. SetDataStorages is the entry point. It stores the controller, moves
 * the update subscriptions to the new storages, rebuilds the whole main tree and then rebuilds the
 * favorites tree. Later storage updates are run on the dispatcher and rebuild only the affected
 * section. Tree nodes carry their storage or item name in Tag, so slash-joined tag paths link
 * nodes back to storage paths. FavoriteTreeView must be assigned before favorites are passed in,
 * because the favorites rebuild adds nodes to it directly.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.BitmapTools;
using ZalraVo.Terminal.Misc.Converters;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

#endregion

namespace ZalraVo.Terminal.Navigator
{
    /// <summary>
    ///     Interaction logic for NavigatorControl.xaml
    /// </summary>
    public partial class Navigator : INotifyPropertyChanged
    {
        #region Internal members

        // for work with treeView from Server Repository
        private const int TreeMagrin = -16;

        /// <summary>
        /// Handler shape for OnMenuButtonPressedEvent; it receives the function name, item name and
        /// storage path of the chosen menu entry.
        /// </summary>
        public delegate void OnMenuButtonPressedHandler(RunCommandParameters runParams);

        /// <summary>
        /// Handler shape for RootContextMenuActionEvent, raised through RootContextMenuCommand with
        /// the chosen root action.
        /// </summary>
        public delegate void RootContextMenuActionEventHandler(RootContextMenuActions rootAction);

        /// <summary>
        /// Tree that shows favorites; it is supplied from outside through FavoriteTreeView, whose
        /// setter also attaches the double-click and Enter handlers.
        /// </summary>
        private TreeView _favoriteTreeView;
        /// <summary>
        /// Controller from the last SetDataStorages call; this code reads it only to get the Add
        /// Funds visibility converter.
        /// </summary>
        private IGuiControl _controller;
        /// <summary>
        /// List of the storages from the last SetDataStorages call. It is kept so their update
        /// handlers can be detached on the next call, and so favorites can find their top-level
        /// storage by name.
        /// </summary>
        private List<ITypeDataStorage> _dataStorages;
        /// <summary>
        /// Favorites storage whose Values are resolved against _dataStorages to build the favorites
        /// tree.
        /// </summary>
        private FavoritesDataStorage _favorites;

        /// <summary>
        /// Routed command carried by every menu item that AddMenus builds; the constructor binds it
        /// on this control, and that binding forwards each item's parameters to
        /// OnMenuButtonPressedEvent.
        /// </summary>
        public static RoutedCommand RunFunction = new RoutedCommand();

        /// <summary>
        /// These strings are both the names passed to OnPropertyChanged and the binding paths used
        /// in MakeTreeItem, so they must match the property names exactly.
        /// </summary>
        public const string CurrentLoginPathPropertyName = "CurrentLoginPath";
        public const string CurrentServerPathPropertyName = "CurrentServerPath";

        /// <summary>
        /// Raised with the action chosen from the root context menu; it is null-checked, so having
        /// no subscriber is allowed.
        /// </summary>
        public event RootContextMenuActionEventHandler RootContextMenuActionEvent;

        [Category("Navigation Control"), Description("Main root icon")]
        public ImageSource MainIcon { get; set; }

        [Category("Navigation Control"), Description("Main root text")]
        public string MainText { get; set; }

        [Category("Navigation Control"), Description("External content provider")]
        public IContentProvider ExtMediaContent { get; set; }

        /// <summary>
        /// Starts with an empty lambda so it can be invoked without a null check even when no one
        /// has subscribed.
        /// </summary>
        public event OnMenuButtonPressedHandler OnMenuButtonPressedEvent = runParams => { };

        #endregion

        /// <summary>
        /// Model behind the tooltip on the current login node; it is updated through the Navigator
        /// methods further below.
        /// </summary>
        public AccountInfoToolTipViewModel CurrentAccountInfoToolTipViewModel { get; } =
            new AccountInfoToolTipViewModel();

        /// <summary>
        /// Holds the server name and login joined by a slash; the converters on login nodes compare
        /// it with each node's storage path plus its name.
        /// </summary>
        private string _currentLoginPath = string.Empty;

        /// <summary>
        /// Example: Server list/Demo Server/12345
        /// </summary>
        public string CurrentLoginPath
        {
            get => _currentLoginPath;
            set
            {
                // The equality guard skips PropertyChanged when nothing changed, so every bound
                // converter in both trees is not re-run for nothing.
                if (_currentLoginPath == value)
                {
                    return;
                }

                _currentLoginPath = value;
                OnPropertyChanged(CurrentLoginPathPropertyName);
            }
        }

        /// <summary>
        /// Holds the server name only; accounts-storage nodes bind their font weight to it to mark
        /// the active server.
        /// </summary>
        private string _currentServerPath = string.Empty;

        /// <summary>
        /// Example: Server list/Demo Server
        /// </summary>
        public string CurrentServerPath
        {
            get => _currentServerPath;
            set
            {
                if (_currentServerPath == value)
                {
                    return;
                }

                _currentServerPath = value;
                OnPropertyChanged(CurrentServerPathPropertyName);
            }
        }

        /// <summary>
        /// Sets up the control after InitializeComponent. The root label and icon use this control
        /// as their data source, so MainText and MainIcon reach them. RunFunction is bound here so
        /// menu items that target this control are handled.
        /// </summary>
        public Navigator()
        {
            InitializeComponent();

            RootTextBlock.DataContext = this;
            RootIcon.DataContext = this;

            // Menu items set CommandTarget to this control, so RunFunction is routed from here and
            // reaches this binding wherever focus lies.
            CommandBindings.Add(
                new CommandBinding(
                    RunFunction, RunFunctionExecuted, RunFunctionCanExecute));
            // The root context menu binds to this command, which only forwards the chosen action
            // to RootContextMenuActionEvent.
            RootContextMenuCommand = new DelegateCommand<RootContextMenuActions>(OnRootContextMenuCommand);
        }

        // ============================================================== interactions

        #region Interactions

        // context menu action
        public System.Windows.Input.ICommand RootContextMenuCommand { get; }

        /// <summary>
        /// Both availability flags are computed on each read; each is true only when its
        /// registration address in the app info is non-empty.
        /// </summary>
        public bool IsDemoRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress);

        public bool IsLiveRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.LiveRegistrationServiceAddress);

        private void OnRootContextMenuCommand(RootContextMenuActions command)
        {
            RootContextMenuActionEvent?.Invoke(command);
        }

        /// <summary>
        /// Assigning a tree attaches the same login-opening handlers for double-click and Enter.
        /// The setter dereferences the value, so it expects a non-null tree.
        /// </summary>
        public TreeView FavoriteTreeView
        {
            get => _favoriteTreeView;

            set
            {
                _favoriteTreeView = value;
                _favoriteTreeView.MouseDoubleClick += mainTreeView_MouseDoubleClick;
                _favoriteTreeView.KeyDown += mainTreeView_KeyDown;
            }
        }

        // for ContextMenu Actions
        private void RunFunctionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast is direct, so every command source must supply a RunCommandParameters;
            // every item built by AddMenus does.
            OnMenuButtonPressedEvent((RunCommandParameters)e.Parameter);
        }

        // for ContextMenu Actions
        private void RunFunctionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; items such as Add Funds are hidden through bindings rather than
            // disabled.
            e.CanExecute = true;
        }

        #endregion

        // work with trees events

        #region Trees events

        private void mainTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // for Login open Trade Account by double click
            if (sender is TreeView treeView && treeView.SelectedItem is TreeViewItem treeViewItem && treeViewItem.ContextMenu != null &&
                treeViewItem.ContextMenu.Items != null && treeViewItem.ContextMenu.Items.Count > 0 &&
                treeViewItem.ContextMenu.Items[0] is MenuItem menuItem && menuItem.CommandParameter is RunCommandParameters runParams &&
                runParams.Function == "Login" && runParams.Storage != "Server's Accounts")

                OnMenuButtonPressedEvent((RunCommandParameters)menuItem.CommandParameter);
        }

        /// <summary>
        /// The Enter key works like double-click. The selected node's first context-menu item
        /// serves as its default action, and it fires only when that item is Login and the storage
        /// is not "Server's Accounts". e.Handled is left unchanged.
        /// </summary>
        private void mainTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // for Login open Trade Account by Enter button
            if (e.Key == Key.Enter && sender is TreeView treeView && treeView.SelectedItem is TreeViewItem treeViewItem && treeViewItem.ContextMenu != null &&
                treeViewItem.ContextMenu.Items != null && treeViewItem.ContextMenu.Items.Count > 0 &&
                treeViewItem.ContextMenu.Items[0] is MenuItem menuItem && menuItem.CommandParameter is RunCommandParameters runParams &&
                runParams.Function == "Login" && runParams.Storage != "Server's Accounts")

                OnMenuButtonPressedEvent((RunCommandParameters)menuItem.CommandParameter);
        }

        #endregion
        //============================================================== TreeView item methods

        #region TreeView item methods

        public void ClearTreeViewItem(ItemsControl treeItem, bool clearChildsOnly = false)
        {
            // Clears a subtree recursively. Unless clearChildsOnly is set, the node's own
            // menu-opening handler is detached first. Children are always cleared with the default
            // flag, so their handlers go too, and then they are removed. A null node, such as an
            // unset favorites tree, is ignored.
            if (treeItem == null) return;
            if (!clearChildsOnly)
            {
                treeItem.ContextMenuOpening -= TreeViewItem_ContextMenuOpening;
            }

            if (treeItem.Items == null) return;
            // Children that are not TreeViewItems become null in the cast and are skipped by the
            // null check in the recursive call.
            foreach (var item in treeItem.Items)
                ClearTreeViewItem(item as TreeViewItem);
            treeItem.Items.Clear();
        }

        /// <summary>
        /// Builds a node's context menu from its function list. Each real entry becomes a MenuItem
        /// that carries RunFunction and a RunCommandParameters naming the function, the item and
        /// the storage path. A null list leaves the element without a menu or handler.
        /// </summary>
        private void AddMenus(FrameworkElement element, string storage, string item,
            IEnumerable<FunctionMenuItem> menuTextItems, string serverName)
        {
            if (menuTextItems == null) return;
            // Detaching before attaching means rebuilding the menu on the same element never
            // stacks duplicate opening handlers.
            element.ContextMenuOpening -= TreeViewItem_ContextMenuOpening;
            element.ContextMenuOpening += TreeViewItem_ContextMenuOpening;
            // A new menu replaces any earlier one on every call.
            element.ContextMenu = new ContextMenu();
            foreach (var menuItem in menuTextItems)
            {
                if (menuItem.Name == "-")
                {
                    // Only a leading separator is skipped. For example, a list holding just "-"
                    // and "Delete from Favorites" ends up with the delete item alone at the top.
                    if (element.ContextMenu.Items.Count != 0)
                        element.ContextMenu.Items.Add(new Separator());
                    continue;
                }

                var mItem = new MenuItem
                {
                    Command = RunFunction,
                    CommandTarget = this,
                    CommandParameter = new RunCommandParameters
                    {
                        Function = menuItem.Name,
                        Item = item,
                        Storage = storage,
                    },
                    FontWeight = menuItem == menuTextItems.First() ? FontWeights.Bold : FontWeights.Normal
                };
                var resultItem = mItem;

                // Add Funds visibility comes from a converter bound to this control, with the
                // server name as its parameter; the binding is refreshed each time the menu opens.
                if (menuItem.Name == "Add Funds")
                {
                    var addFundsVisibilityBinding = CreateAddFundsVisibilityBinding(serverName);

                    BindingOperations.SetBinding(resultItem,
                        UIElement.VisibilityProperty,
                        addFundsVisibilityBinding);
                }

                // If the external provider has a "Strings" entry keyed by the description, the
                // header is bound to that text; otherwise the description itself is shown.
                if (ExtMediaContent is not null && ExtMediaContent.IsContentExists(menuItem.Description, "Strings"))
                {
                    ExtMediaContent.SetContentBinding(
                        resultItem, HeaderedItemsControl.HeaderProperty, menuItem.Description, "Strings");
                }
                else
                {
                    resultItem.Header = menuItem.Description;
                }

                // The gesture text is only displayed next to the header; this code registers no
                // key binding for it.
                if (!string.IsNullOrEmpty(menuItem.InputGestureText))
                {
                    resultItem.InputGestureText = menuItem.InputGestureText;
                }

                element.ContextMenu.Items.Add(resultItem);
            }
        }

        /// <summary>
        /// The Add Funds binding uses this control itself as its source with path ".", so no
        /// property change ever updates it. Forcing UpdateTarget when the menu opens makes the
        /// converter run again against the current state. Any error is logged at debug level and
        /// swallowed, so the menu still opens.
        /// </summary>
        private void TreeViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // update menu items visibility on open context menu
            try
            {
                if (!(sender is TreeViewItem senderObject))
                {
                    return;
                }

                var menuItems = senderObject.ContextMenu?.Items;

                if (menuItems is not null)
                {
                    foreach (var menuItem in menuItems.OfType<MenuItem>())
                    {
                        menuItem.GetBindingExpression(UIElement.VisibilityProperty)?.UpdateTarget();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.UI, "Error updating context menu items visibility: {0}", ex);
            }
        }

        /// <summary>
        /// Builds one node: an optional 16-pixel icon and a text block in a horizontal panel, the
        /// name stored in Tag for later path lookups, a tooltip, and a context menu when functions
        /// exist. Login nodes bind their font weight and tooltip visibility to CurrentLoginPath,
        /// and accounts-storage nodes bind their font weight to CurrentServerPath. Each binding
        /// uses storageName + "/" + name as the key.
        /// </summary>
        private TreeViewItem MakeTreeItem(string storageName, string name, string headerText, string pictName,
            IEnumerable<FunctionMenuItem> functions, FontWeight fW, bool isExpanded, bool isLoginInfo = false, bool isAccountsStorage = false)
        {
            var sP = new StackPanel {Orientation = Orientation.Horizontal};
            if (ExtMediaContent is not null && ExtMediaContent.IsContentExists(pictName, "Icons"))
            {
                sP.Children.Add(new Image
                {
                    Source = BitmapTools.GetBitmapSourceFromHBitmap(ExtMediaContent.GetBitmapContent(pictName, "Icons")),
                    Height = 16,
                    Margin = new Thickness(1, 0, 1, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                });
            }


            var textBlockElement = new TextBlock
            {
                Margin = new Thickness(4, 0, 2, 0),
                FontWeight = fW,
                VerticalAlignment = VerticalAlignment.Center
            };

            // The binding replaces the fixed fW set above; fW is also passed in the converter
            // parameter as the default weight.
            if (isLoginInfo)
            {
                var fontWeightBinding = CreateFontWeightBinding(fW, CurrentLoginPathPropertyName, storageName, name);

                BindingOperations.SetBinding(textBlockElement,
                    Control.FontWeightProperty,
                    fontWeightBinding);
            }
            else if (isAccountsStorage)
            {
                var fontWeightBinding = CreateFontWeightBinding(fW, CurrentServerPathPropertyName, storageName, name);

                BindingOperations.SetBinding(textBlockElement,
                    Control.FontWeightProperty,
                    fontWeightBinding);
            }

            if (ExtMediaContent is not null && ExtMediaContent.IsContentExists(headerText, "Strings"))
            {
                ExtMediaContent.SetContentBinding(textBlockElement, TextBlock.TextProperty, headerText, "Strings");
            }
            else
            {
                textBlockElement.Text = headerText;
            }

            sP.Children.Add(textBlockElement);

            var pOutElement = new TreeViewItem
            {
                Header = sP,
                Tag = name,
                IsExpanded = isExpanded,
            };
            var outElement = pOutElement;


            if (isLoginInfo)
            {
                // If the template resource cannot be found, a login node gets no tooltip at all,
                // not even the header text.
                if (TryFindResource("CurrentAccountInfoToolTipTemplate") is ControlTemplate template)
                {
                    var toolTip = new ToolTip
                    {
                        Template = template,
                        DataContext = this,
                    };

                    var toolTipVisibilityBinding = CreateToolTipVisibilityBinding(CurrentLoginPathPropertyName, storageName, name);

                    BindingOperations.SetBinding(toolTip,
                        UIElement.VisibilityProperty,
                        toolTipVisibilityBinding);

                    outElement.ToolTip = toolTip;
                }
            }
            else if (ExtMediaContent is not null && ExtMediaContent.IsContentExists(headerText, "Strings"))
            {
                ExtMediaContent.SetContentBinding(outElement, ToolTipProperty, headerText, "Strings");
            }
            else
            {
                outElement.ToolTip = headerText;
            }

            // Nodes without functions get no context menu, so the opening handler is never
            // attached to them.
            if (functions != null && functions.Any())
            {
                // An accounts-storage node is its own server, so its name is used. A login node
                // takes the last segment of its storage path, so "Server list/Demo Server" gives
                // "Demo Server". Other nodes pass an empty string.
                string serverName = isAccountsStorage ? name : (isLoginInfo ? GetItemNameByPath(storageName) : string.Empty);
                AddMenus(outElement, storageName, name, functions, serverName);
            }

            return outElement;
        }

        /// <summary>
        /// The tuple carries the default weight and the node key. For example, storage "Server
        /// list/Demo Server" and item "12345" give the key "Server list/Demo Server/12345".
        /// </summary>
        private Binding CreateFontWeightBinding(FontWeight defaultFw, string path, string storageName, string itemName)
        {
            return new Binding
            {
                Source = this,
                Path = new PropertyPath(path),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new TreeItemFontWeightConverter(),
                ConverterParameter = new Tuple<FontWeight, string>(defaultFw, storageName + '/' + itemName),
            };
        }

        /// <summary>
        /// Uses the same key format as the font-weight binding; the converter decides visibility
        /// from CurrentLoginPath and this key.
        /// </summary>
        private Binding CreateToolTipVisibilityBinding(string path, string storageName, string itemName)
        {
            return new Binding
            {
                Source = this,
                Path = new PropertyPath(path),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new LoginInfoToolTipVisibilityConverter(),
                ConverterParameter = storageName + '/' + itemName,
            };
        }

        /// <summary>
        /// Path "." makes the whole control the binding value, so the binding is never refreshed by
        /// property changes; TreeViewItem_ContextMenuOpening refreshes it instead. The converter
        /// instance comes from GetInstance with the controller held at the time the binding is
        /// built.
        /// </summary>
        private Binding CreateAddFundsVisibilityBinding(string serverName)
        {
            return new Binding
            {
                Source = this,
                Path = new PropertyPath("."),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = AddFundsVisibilityConverter.GetInstance(_controller),
                ConverterParameter = serverName
            };
        }

        //if skipLasts == true => 
        // treeNames = Server list/Demo Server => return mainRootTreeItem
        // treeNames = Page/<any menu item> => return mainRootTreeItem
        // treeNames = Page/Server list/<any menu item> => return Server Root item {Server list/Demo Server => mainRootTreeItem}
        // treeNames = Page/Server list/Demo Server/<any menu item> => return Server list item
        // treeNames = Page/Trade accounts/<any menu item> => return Trade accounts item
        // treeNames = Page/Trade accounts/<account login>/<any menu item> => return Trade accounts item
        private TreeViewItem GetStorageParentTreeViewItem(IEnumerable<string> treeNames, bool skipLasts = false)
        {
            // Walks down from mainRootTreeItem, matching each name against the children's Tags. It
            // stops at the first name with no match and returns the deepest node reached. An empty
            // sequence gives the root. With skipLasts and names ["Server list", "Demo Server"], it
            // returns the "Server list" node if one exists, otherwise the root.
            if (!treeNames.Any())
                return mainRootTreeItem;

            // Count() and Take enumerate treeNames again, so the sequence must give the same
            // result each time it is enumerated.
            var names = skipLasts ? treeNames.Take(treeNames.Count() - 1) : treeNames;
            TreeViewItem item = mainRootTreeItem;
            if (names.Any())
            {
                foreach (var name in names)
                {
                    var newtreenames = item.Items.OfType<TreeViewItem>().Where(tvi => tvi.Tag as string == name);
                    if (!newtreenames.Any())
                        break;
                    item = newtreenames.First();
                }
            }

            return item;
        }

        // return TreeViewItem by Tags hierarchy
        private TreeViewItem GetTreeViewItem(string[] treeNamesHierarchy)
        {
            // Unlike the parent lookup, this requires a match at every level. An empty array, a
            // missing child, reaching a childless node before the last name, or any exception each
            // give null.
            if (!treeNamesHierarchy.Any())
                return null;

            try
            {
                var item = mainRootTreeItem;
                for (int i = 0; i < treeNamesHierarchy.Length; i++)
                {
                    if (item != null && item.Items.Count > 0)
                    {
                        item = item.Items.OfType<TreeViewItem>().FirstOrDefault(tvi => tvi.Tag as string == treeNamesHierarchy[i]);
                    }
                    else
                    {
                        return null;
                    }
                }

                return item;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        // ============================================================= work with items path in tree view

        #region Work with Item's path in treeview

        private static string GetTreeViewItemPath(TreeViewItem item, string retPath = null)
        {
            // Builds the slash path by recursing up through TreeViewItem parents, prepending each
            // Tag. It stops at the first node whose Parent is not a TreeViewItem and leaves out
            // that node's Tag when it is null. For example, a top node with a null Tag, then
            // "Server list", then "Demo Server" gives "Server list/Demo Server".
            if (item.Parent is TreeViewItem parent)
                return GetTreeViewItemPath(parent, item.Tag + (retPath != null ? "/" + retPath : ""));

            if (item.Tag == null)
                return retPath;

            return item.Tag + (retPath != null ? "/" + retPath : "");
        }

        private static string GetItemNameByPath(string path)
        {
            // An empty or null path gives an empty string; otherwise the text after the last slash
            // is returned, or the whole string if there is no slash.
            if (string.IsNullOrEmpty(path))
                return string.Empty;

            return path.Split('/').LastOrDefault();
        }

        private ITypeDataStorage GetEleemntStorage(FavoriteFullItemName fItem)
        {
            // Resolves a favorite's storage path to a storage object. The first segment selects a
            // top-level storage in _dataStorages by name, and the remaining segments go to
            // IsHierarchyStorageItemExist, whose out value is returned. A null favorite, an empty
            // path or an unknown top-level name gives null.
            ITypeDataStorage element = null;
            if (fItem == null || string.IsNullOrEmpty(fItem.Storage)) return null;
            var storages = new Queue<string>(fItem.Storage.Split('/'));
            if (storages.Any())
            {
                var firstItem = storages.Dequeue();
                var st = _dataStorages.Where(st => st.StorageName == firstItem);
                if (st.Any())
                    TypeDataStorage.IsHierarchyStorageItemExist(st.First(), storages.ToArray(), out element);
            }

            return element;
        }

        public static bool IsFavoriteItemInStorage(FavoriteFullItemName fItem, string storage)
        {
            // Compares whole path segments, so "Server list/Demo Server" contains "Demo Server"
            // but not "Demo".
            if (fItem == null || string.IsNullOrEmpty(fItem.Storage)) return false;
            var storages = new List<string>(fItem.Storage.Split('/'));
            return storages.Contains(storage);
        }
        #endregion

        /// <summary>
        /// Replaces the data sources. Update handlers are detached from the previous storages and
        /// favorites before new ones are attached, so repeated calls do not deliver updates twice.
        /// A null argument leaves the earlier list in its field but unsubscribed. Storages whose
        /// IsShow is false stay in the list for favorite lookups but are not subscribed.
        /// </summary>
        public void SetDataStorages(
            IGuiControl controller, 
            IEnumerable<ITypeDataStorage> dataStorages, 
            FavoritesDataStorage fvDataStorage)
        {
            // Assigned before any tree is built, so the Add Funds bindings created during the
            // rebuild receive this controller.
            _controller = controller;

            if (_dataStorages != null)
            {
                foreach (var dataStorageItem in _dataStorages)
                {
                    dataStorageItem.DataStorageUpdatedEvent -= dataStorageItem_OnDataStorageUpdated;
                }
            }

            if (_favorites != null)
            {
                _favorites.DataStorageUpdatedEvent -= dataStorageItem_OnDataStorageUpdated;
            }

            if (dataStorages != null)
            {
                _dataStorages = dataStorages.ToList();

                // subscribe all storages
                foreach (var dataStorageItem in _dataStorages.Where(dataStorageItem => dataStorageItem.IsShow))
                {
                    dataStorageItem.DataStorageUpdatedEvent += dataStorageItem_OnDataStorageUpdated;
                }

                // Rebuilds the main tree from every storage in the given sequence; hidden ones are
                // skipped inside UpdateTreeViewDataStorageSection.
                UpdateAllDataStorageSection(dataStorages);
            }

            if (fvDataStorage != null)
            {
                _favorites = fvDataStorage;
                fvDataStorage.DataStorageUpdatedEvent += dataStorageItem_OnDataStorageUpdated;
                // Favorites are built after the main tree because their expansion state is read
                // from the main tree's nodes.
                UpdateFavorites();
            }
        }

        #region Work with data storages

        // Called when the StorageItem was updated for update corresponded TreeView's Item
        private void dataStorageItem_OnDataStorageUpdated(ITypeDataStorage sender, DataStorageUpdatedEventArgs e)
        {
            // Invoke is synchronous, so the thread that raised the event waits until the tree has
            // been rebuilt on the UI thread.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // A favorites change rebuilds only the favorites tree. Any other storage rebuilds
                // its own section and then the favorites, since favorite nodes show that storage's
                // items.
                if (sender.StorageName == "Favorites")
                {
                    UpdateFavorites();
                    return;
                }

                UpdateTreeViewDataStorageSection(sender as TypeDataStorage, e.NeedToExpand);
                UpdateFavorites();
            }));
        }

        /// <summary>
        /// Rebuilds the favorites tree from scratch. Each favorite is resolved to its storage, and
        /// storages are grouped by name. Each group gets a parent node with the parent storage's
        /// icon and item functions plus Delete from Favorites, holding one leaf per favorite that
        /// resolves to that storage.
        /// </summary>
        private void UpdateFavorites()
        {
            // update Favorites tree
            ClearTreeViewItem(_favoriteTreeView);
            Dictionary<string, ITypeDataStorage> storages = new Dictionary<string, ITypeDataStorage>();
            foreach (var itemFromFV in _favorites.Values)
            {
                var uFItem = GetEleemntStorage(itemFromFV);
                // Favorites that do not resolve are skipped; grouping by StorageName lets several
                // favorites from one storage share a single group node.
                if (uFItem == null || uFItem.StorageName == null || storages.ContainsKey(uFItem.StorageName)) continue;

                storages.Add(uFItem.StorageName, uFItem);
            }

            foreach (var pair in storages)
            {
                var storage = pair.Value;
                var p_node_storage = storage.ParentStorage;
                var p_node_storage_path = GetStorageItemPath(p_node_storage);
                // Combines the parent storage's item functions, the storage's own parent functions
                // and the delete entries; ConcatFunctions skips whichever lists are null.
                var p_node_storage_menu = ConcatFunctions(
                    p_node_storage?.ItemsFunctions,
                    storage?.ParentFunctions,
                    CreateDeleteFromFavMenuItems()
                );
                // Expansion is read from the matching main-tree node, so the favorites group opens
                // the same way; a storage not found there counts as collapsed.
                var expandedStates = GetStoragesExpandedStates(p_node_storage);

                var storagePath = GetStorageItemPath(storage);
                var _mustStorageExpanded =
                    expandedStates.ContainsKey(storagePath) ? expandedStates[storagePath] : false;
                var p_node = MakeTreeItem(p_node_storage_path, storage.StorageName, storage.StorageDescription,
                    p_node_storage.StorageItemsPictureName, p_node_storage_menu, FontWeights.Normal, _mustStorageExpanded || storage.IsExpandedByDefault, false, storage is AccountsDataStorage);
                _favoriteTreeView.Items.Add(p_node);

                foreach (var child_item in _favorites.Values)
                {
                    var child_storage = GetEleemntStorage(child_item);
                    // Compares by reference, so only favorites that resolve to this same storage
                    // object become leaves of this group.
                    if (storage != child_storage) continue;

                    // A login leaf shows the account's LoginFullInfo as its text, and any other
                    // leaf shows the raw item name; Tag stays the item name either way.
                    var customName = (child_storage.Get(child_item.Item) as LoginInfo)?.Account.LoginFullInfo ?? child_item.Item;
                    var c_leaf = MakeTreeItem(child_item.Storage, child_item.Item, customName,
                        child_storage.StorageItemsPictureName, child_storage.ItemsFunctions.Concat(CreateDeleteFromFavMenuItems()),
                        FontWeights.Normal, child_storage.IsExpandedByDefault, child_storage.Get(child_item.Item) is LoginInfo);
                    // Shifts each favorite leaf left by TreeMagrin.
                    c_leaf.Margin = new Thickness(TreeMagrin, 0, 0, 0);
                    p_node.Items.Add(c_leaf);
                }
            }
        }

        /// <summary>
        /// Lazily yields the items of each non-null sequence in order and skips null ones, so
        /// callers can pass optional function lists directly. As an iterator, it runs again on
        /// every enumeration.
        /// </summary>
        private static IEnumerable<FunctionMenuItem> ConcatFunctions(params IEnumerable<FunctionMenuItem>[] items)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        foreach (var funcItem in item)
                            yield return funcItem;
                    }
                }
            }
        }

        /// <summary>
        /// The separator comes first so the delete entry sits apart from the storage's own
        /// functions. "delFromFav" is the string key AddMenus looks up for the header.
        /// </summary>
        private static FunctionMenuItem[] CreateDeleteFromFavMenuItems()
        {
            return new[]
            {
                new FunctionMenuItem() {Name = "-", Description = "-"},
                new FunctionMenuItem() {Name = "Delete from Favorites", Description = "delFromFav"}
            };
        }

        /// <summary>
        /// "addToFav" is the string key AddMenus looks up for the header; the leading separator is
        /// dropped when nothing comes before it.
        /// </summary>
        private static FunctionMenuItem[] CreateAddToFavMenuItems()
        {
            return new[]
            {
                new FunctionMenuItem() {Name = "-", Description = "-"},
                new FunctionMenuItem() {Name = "Add to Favorites", Description = "addToFav"}
            };
        }

        // create data storage tree region by storage's items
        private void UpdateTreeViewDataStorageSection(ITypeDataStorage dataStorageItem, bool needToExpand = false)
        {
            // The last hierarchy name is dropped when locating the parent node. If an intermediate
            // node is missing, the walk stops at the deepest node it found, so the section is
            // attached there.
            var storages = TypeDataStorage.GetStorageHierarchy(dataStorageItem); // parent storage path
            var parent_storage = GetStorageParentTreeViewItem(storages, true);

            // A hidden storage is left alone: no node is created or cleared for it.
            if (!dataStorageItem.IsShow)
                return;

            // Read before the existing node's children are cleared below, because it looks up
            // those very child nodes; reading afterwards would find none and collapse them all.
            var expandedStates = GetStoragesExpandedStates(dataStorageItem);
            TreeViewItem outElement;
            // An existing node with this storage's name is reused, and only its children are
            // cleared. This keeps its own menu, position and expansion, and needToExpand can open
            // it but never close it.
            var children = parent_storage.Items.OfType<TreeViewItem>().Where(ti => ti.Tag as string == dataStorageItem.StorageName);
            if (children.Any())
            {
                outElement = children.First();
                ClearTreeViewItem(outElement, true);
                if (outElement != null)
                    outElement.IsExpanded |= needToExpand;
            }
            else
            {
                // A new node uses the path of the parent node as its storage key and the storage's
                // parent functions as its menu.
                outElement = MakeTreeItem(GetTreeViewItemPath(parent_storage), dataStorageItem.StorageName,
                    dataStorageItem.StorageDescription, dataStorageItem.StoragePictureName,
                    dataStorageItem.ParentFunctions, FontWeights.Normal, needToExpand || dataStorageItem.IsExpandedByDefault, false, dataStorageItem is AccountsDataStorage);
                parent_storage.Items.Add(outElement);
            }

            {
                // Each item is either a nested storage or a leaf such as a login. A nested storage
                // gets its own node and a recursive rebuild; a leaf gets a plain node.
                foreach (var itemName in dataStorageItem.Items)
                {
                    // itemPath is the same for every item, namely this storage's own path. It
                    // becomes the storage key in each child's menu parameters and bindings.
                    var itemPath = GetStorageItemPath(dataStorageItem);
                    var item = dataStorageItem.Get(itemName) as ITypeDataStorage;
                    var functs = ConcatFunctions(dataStorageItem?.ItemsFunctions, item?.ParentFunctions);
                    // Add to Favorites is appended only when the item already has functions, so
                    // items without a menu still get none.
                    if (functs != null && functs.Any())
                        functs = ConcatFunctions(functs, CreateAddToFavMenuItems());
                    if (item != null)
                    {
                        var storPath = GetStorageItemPath(item);
                        var _mustStorageExpanded =
                            expandedStates.ContainsKey(storPath) ? expandedStates[storPath] : false;
                        TreeViewItem node = MakeTreeItem(itemPath, item.StorageName, item.StorageDescription,
                            dataStorageItem.StorageItemsPictureName, functs, FontWeights.Normal,
                            _mustStorageExpanded || item.IsExpandedByDefault, false, item is AccountsDataStorage);
                        outElement.Items.Add(node);
                        // The recursive call finds the node just added under its parent by name,
                        // clears it and fills in that storage's items, with needToExpand left
                        // false.
                        var stor = dataStorageItem.Get(item.StorageName) as TypeDataStorage;
                        if (stor != null)
                            UpdateTreeViewDataStorageSection(stor);
                    }
                    else
                    {
                        // A login leaf shows LoginFullInfo and gets the login bindings; its Tag
                        // remains the raw item name used in menu parameters.
                        var customName = (dataStorageItem.Get(itemName) as LoginInfo)?.Account.LoginFullInfo ?? itemName;
                        TreeViewItem node = MakeTreeItem(itemPath, itemName, customName,
                            dataStorageItem.StorageItemsPictureName, functs, FontWeights.Normal, false, dataStorageItem.Get(itemName) is LoginInfo);
                        outElement.Items.Add(node);
                    }
                }
            }
        }

        // update whole data storage tree from DataStorages
        private void UpdateAllDataStorageSection(IEnumerable<ITypeDataStorage> dataStorages)
        {
            // clean all content in tree views's items
            ClearTreeViewItem(mainRootTreeItem);

            // After the clear no old nodes remain, so in a full rebuild, expansion comes only from
            // needToExpand and IsExpandedByDefault.
            foreach (var dataStorageItem in dataStorages)
            {
                UpdateTreeViewDataStorageSection(dataStorageItem);
            }

            // The root is forced open, and the Collapsed handler opens it again whenever it is
            // collapsed, so it stays expanded.
            mainRootTreeItem.IsExpanded = true;
            mainRootTreeItem.Collapsed += (e, i) => mainRootTreeItem.IsExpanded = true;
        }

        // full path to storage item with /
        public static string GetStorageItemPath(ITypeDataStorage dataStorageItem)
        {
            // Joins the storage hierarchy with slashes, the same form that GetTreeViewItemPath
            // builds from node Tags.
            return string.Join("/", TypeDataStorage.GetStorageHierarchy(dataStorageItem));
        }

        // reads expared states for all storage items in selected storage
        private Dictionary<string, bool> GetStoragesExpandedStates(ITypeDataStorage dataStorageItem)
        {
            // Maps the path of each child storage to the IsExpanded value of its current main-tree
            // node. Leaf items and children without a node are left out, and callers treat missing
            // keys as collapsed.
            var states = new Dictionary<string, bool>();
            if (dataStorageItem?.Items != null)
            {
                foreach (var itemName in dataStorageItem.Items)
                {
                    if (dataStorageItem.Get(itemName) is ITypeDataStorage item)
                    {
                        var storageHierarchy = TypeDataStorage.GetStorageHierarchy(item);
                        var dataStorageTreeItem = GetTreeViewItem(storageHierarchy.ToArray());
                        if (dataStorageTreeItem != null)
                            states[GetStorageItemPath(item)] = dataStorageTreeItem.IsExpanded;
                    }
                }
            }

            return states;
        }

        #endregion

        #region Navigator methods

        /// <summary>
        /// Sets the server path first and then the login path, each raising PropertyChanged on the
        /// UI thread, which re-runs the bound converters. For example, "Demo Server" and "12345"
        /// give CurrentLoginPath "Demo Server/12345".
        /// </summary>
        public void UpdateCurrentLogin(string accountLogin, string serverAddress, string serverName)
        {
            Dispatcher.Invoke(() =>
            {
                CurrentServerPath = serverName;
                CurrentLoginPath = serverName + '/' + accountLogin;
                CurrentAccountInfoToolTipViewModel.UpdateLogin(accountLogin, serverAddress);
            });
        }

        /// <summary>
        /// Empty paths remove the highlight from every node; the tooltip model is not reset here.
        /// </summary>
        public void ResetCurrentLogin()
        {
            Dispatcher.Invoke(() =>
            {
                CurrentServerPath = string.Empty;
                CurrentLoginPath = string.Empty;
            });
        }

        public void UpdateCurrentAccountInfo(AccountInfo accountInfo)
        {
            Dispatcher.Invoke(() =>
            {
                // Passes accountInfo.Clone() rather than the caller's instance to the tooltip
                // model.
                CurrentAccountInfoToolTipViewModel.UpdateAccountInfo(accountInfo.Clone());
            });
        }

        public void UpdateTradeServerName(string tradeServerName)
        {
            Dispatcher.Invoke(() =>
            {
                CurrentAccountInfoToolTipViewModel.UpdateTradeServerName(tradeServerName);
            });
        }

        public void UpdateUsedOverdraft(decimal? usedOverdraft)
        {
            // Unlike the methods around it, this call is not sent through the dispatcher and runs
            // on the caller's thread.
            CurrentAccountInfoToolTipViewModel.UpdateUsedOverdraft(usedOverdraft);
        }

        public void UpdateLanguage()
        {
            // Asks the tooltip model to rebuild its text; the tree's own texts are not refreshed
            // here.
            Dispatcher.Invoke(() =>
            {
                CurrentAccountInfoToolTipViewModel.UpdateToolTip();
            });
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by the two path setters; the bindings created in MakeTreeItem use this control as
        /// their source and update through this event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Navigator_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because the scroll viewer's corner rectangle exists only once the
            // tree's template has been applied.
            SetScrollViewerRectangleCornerFillBrush();
        }

        // change bottom right corner on TreeView on gray (gray color was set for some reason in VisualStudio)
        private void SetScrollViewerRectangleCornerFillBrush()
        {
            // Every rectangle inside mainTreeView filled with the system control colour gets a
            // resource reference to TreeViewRectangleCornerFillBrush instead, so it follows that
            // resource.
            foreach (var rectangel in mainTreeView.FindVisualChildren<System.Windows.Shapes.Rectangle>())
            {
                if (rectangel.Fill is SolidColorBrush solidColorBrush
                    && solidColorBrush.Color == SystemColors.ControlColor)
                {
                    rectangel.SetResourceReference(
                        System.Windows.Shapes.Rectangle.FillProperty, "TreeViewRectangleCornerFillBrush");
                }
            }
        }
    }
}

/*
 * Handles the main window's menus: the options dialog, opening the configuration folder, help,
 * window arrangement, and the chart commands and template menus. When the Window menu opens, its
 * chart, time-and-sales and depth-of-market submenus are rebuilt from the current pane lists, and
 * each item's Tag holds the pane's position in that list. The click handlers use that position to
 * activate the pane. The chart templates submenu is filled from the stored template names when it
 * opens and emptied when it closes, using the shared _arMiTmpl and _arMiTmplToDel arrays. Saving
 * and loading templates goes through SelectTemplateFileName, and _fileDialogResult is read after
 * it returns to decide where a loaded template applies.
 */
using Lorrivex.Controls;
using Infragistics.Windows.DockManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZalraVo.Terminal.AdvancedBook;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.TnSDialog;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Update.Common;
using static Lorrivex.Controls.OpenDialogViewModelBase;
using WPFLocalizeExtension.Engine;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Navigator;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region MAIN menu

       

        private void Menu_OptionsClick(object sender, RoutedEventArgs e)
        {
            DisplayOptionsDialog();
        }

        /// <summary>
        /// Opens the configuration directory through the Windows shell with the "open" verb.
        /// UseShellExecute must be true for a folder path and a verb to be handled by the shell
        /// rather than started as an executable.
        /// </summary>
        private void Menu_OpenConfigFolderClick(object sender, RoutedEventArgs e)
        {
            Process folder = new Process();
            folder.StartInfo.Verb = "open";
            folder.StartInfo.FileName = Config.ConfigDirectory;
            folder.StartInfo.UseShellExecute = true;
            folder.Start();
        }

        private void Menu_ToolsImportClick(object sender, RoutedEventArgs e)
        {
        }

      
        #endregion

        private void MenuManualClick(object sender, RoutedEventArgs e)
        {
            Help.OpenHelpForKeyword();
        }

        /// <summary>
        /// Tag holds the position the chart had in GetContentPaneChartList(false) when the Window
        /// submenu was built. For example, Tag 2 with three chart panes activates the third. The
        /// range check skips the click if the list has since become shorter.
        /// </summary>
        void MenuSelectChartClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem mi && mi.Tag != null && int.TryParse(mi.Tag.ToString(), out int contentPaneIndex))
            {
                List<ContentPane> arList = GetContentPaneChartList(false);
                if (arList != null && contentPaneIndex >= 0 && contentPaneIndex < arList.Count)
                {
                    arList[contentPaneIndex].ExecuteCommand(ContentPaneCommands.ActivatePane);
                }
            }
        }

        /// <summary>
        /// Same index-to-pane activation as MenuSelectChartClick, but against the list from
        /// GetTnSList.
        /// </summary>
        void MenuSelectTnSClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem mi && mi.Tag != null && int.TryParse(mi.Tag.ToString(), out int contentPaneIndex))
            {
                List<ContentPane> arList = GetTnSList();
                if (arList != null && contentPaneIndex >= 0 && contentPaneIndex < arList.Count)
                {
                    arList[contentPaneIndex].ExecuteCommand(ContentPaneCommands.ActivatePane);
                }
            }
        }

        /// <summary>
        /// Same index-to-pane activation as MenuSelectChartClick, but against the list from
        /// GetDepthOfMarketList.
        /// </summary>
        void MenuSelectDepthOfMarketClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem mi && mi.Tag != null && int.TryParse(mi.Tag.ToString(), out int contentPaneIndex))
            {
                List<ContentPane> arList = GetDepthOfMarketList();
                if (arList != null && contentPaneIndex >= 0 && contentPaneIndex < arList.Count)
                {
                    arList[contentPaneIndex].ExecuteCommand(ContentPaneCommands.ActivatePane);
                }
            }
        }

        void AttachAllClick(object sender, RoutedEventArgs e)
        {
            OnAttachAllWindows();
        }

        /// <summary>
        /// Saves the profile before RestoreChartsLayout runs. Afterwards it syncs each chart
        /// control's IsFloating flag with its pane's final location, so controls that ended up
        /// docked report false.
        /// </summary>
        void OnAttachAllWindows()
        {
            _profileManager.SaveProfile();
            RestoreChartsLayout();
      
            var wrapperList = GetContentPaneChartList(false);
            foreach (var wrapper in wrapperList)
            {
                if (wrapper.Content is IToolBarControl ctrl)
                    ctrl.IsFloating = wrapper.PaneLocation == PaneLocation.Floating;
            }
        }

        /// <summary>
        /// Unlike the tiling handlers below, cascading saves only the profile and not the charts
        /// layout.
        /// </summary>
        void MenuCascadeClick(object sender, RoutedEventArgs e)
        {
            OnWindowCascade();
            _profileManager.SaveProfile();
        }

        void MenuTileWindowsClick(object sender, RoutedEventArgs e)
        {
            OnTileWindows();
            _profileManager.SaveChartsLayout();
            _profileManager.SaveProfile();
        }

        /// <summary>
        /// Tiling moves panes into new vertical groups, then saves the charts layout and then the
        /// profile.
        /// </summary>
        void MenuTitleVerticallyClick(object sender, RoutedEventArgs e)
        {
            TileHorVert(ContentPaneCommands.MoveToNewVerticalGroup);
            _profileManager.SaveChartsLayout();
            _profileManager.SaveProfile();
        }

        private void MenuTitleHorizontallyClick(object sender, RoutedEventArgs e)
        {
            TileHorVert(ContentPaneCommands.MoveToNewHorizontalGroup);
            _profileManager.SaveChartsLayout();
            _profileManager.SaveProfile();
        }

        /// <summary>
        /// Rebuilds the three window-list submenus each time the Window menu opens. Items are
        /// removed from the end, and each one's Click handler is detached first so discarded items
        /// hold no reference back to this window.
        /// </summary>
        private void menuWindow_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            while (allChartsMenuItem.Items.Count > 0)
            {
                if (allChartsMenuItem.Items[allChartsMenuItem.Items.Count - 1] is MenuItem mi)
                    mi.Click -= MenuSelectChartClick;

                allChartsMenuItem.Items.RemoveAt(allChartsMenuItem.Items.Count - 1);
            }

            while (allTnSMenuItem.Items.Count > 0)
            {
                if (allTnSMenuItem.Items[allTnSMenuItem.Items.Count - 1] is MenuItem mi)
                    mi.Click -= MenuSelectTnSClick;

                allTnSMenuItem.Items.RemoveAt(allTnSMenuItem.Items.Count - 1);
            }

            while (allDepthOfMarketMenuItem.Items.Count > 0)
            {
                if (allDepthOfMarketMenuItem.Items[allDepthOfMarketMenuItem.Items.Count - 1] is MenuItem mi)
                    mi.Click -= MenuSelectDepthOfMarketClick;

                allDepthOfMarketMenuItem.Items.RemoveAt(allDepthOfMarketMenuItem.Items.Count - 1);
            }

            // The active panes are read once so that the matching entry in each list can be shown
            // checked.
            ContentPane curCp = ActiveChartPane;
            ContentPane curPane = GetActiveTnSPane();
            ContentPane curBookPane = GetActiveDepthOfMarketPane();

            var wrapperList = GetContentPaneChartList(false);
            // The submenus start disabled and are enabled only when at least one matching pane
            // adds an item. With no chart panes, the arrangement menu stays disabled too.
            allChartsMenuItem.IsEnabled = false;
            chartsArrangementMenuItem.IsEnabled = false;
            for (int i = 0; i < wrapperList.Count; i++)
            {
                var ctrl = wrapperList[i].Content as IToolBarControl;

                if (ctrl != null)
                {
                    MenuItem mi = new MenuItem();
                    mi.SetHeaderWithUnderscope(ctrl.Title);
                    mi.Tag = ctrl;
                    mi.Click += MenuSelectChartClick;
                    // This overwrites the control stored in Tag just above. MenuSelectChartClick
                    // parses Tag as the list position, so it must end up as the integer index.
                    mi.Tag = i;
                    if (curCp == wrapperList[i])
                        mi.IsChecked = true;

                    allChartsMenuItem.Items.Add(mi);

                    allChartsMenuItem.IsEnabled = true;
                    chartsArrangementMenuItem.IsEnabled = true;
                }
            }

            wrapperList = GetTnSList();
            allTnSMenuItem.IsEnabled = false;
            for (int i = 0; i < wrapperList.Count; i++)
            {
                // Panes whose content is not a TnSView are skipped, but i still counts them, so
                // Tag matches the position in the full GetTnSList result.
                var ctrl = wrapperList[i].Content as TnSView;

                if (ctrl != null)
                {
                    MenuItem mi = new MenuItem();
                    mi.SetHeaderWithUnderscope(ctrl.DisplaySymbolName);
                    mi.Click += MenuSelectTnSClick;
                    mi.Tag = i;
                    if (curPane != null && curPane == wrapperList[i])
                        mi.IsChecked = true;
                    allTnSMenuItem.Items.Add(mi);

                    allTnSMenuItem.IsEnabled = true;
                }
            }

            wrapperList = GetDepthOfMarketList();
            allDepthOfMarketMenuItem.IsEnabled = false;
            for (int i = 0; i < wrapperList.Count; i++)
            {
                // As with the other lists, the index counts every pane in GetDepthOfMarketList,
                // including panes whose content is not an AdvancedBook.
                var ctrl = wrapperList[i].Content as AdvancedBook.AdvancedBook;

                if (ctrl != null)
                {
                    MenuItem mi = new MenuItem();
                    mi.SetHeaderWithUnderscope(ctrl.SymbolName);
                    mi.Click += MenuSelectDepthOfMarketClick;
                    mi.Tag = i;
                    if (curBookPane != null && curBookPane == wrapperList[i])
                        mi.IsChecked = true;
                    allDepthOfMarketMenuItem.Items.Add(mi);

                    allDepthOfMarketMenuItem.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Creates a child item, wires its click handler and appends it to miParent. When
        /// isCheckable is true the item also starts checked, so callers pass the checked state
        /// through this flag.
        /// </summary>
        private MenuItem AddMenuItem(string header, MenuItem miParent, RoutedEventHandler onClickDelegate, bool isCheckable = false)
        {
            MenuItem mi = new MenuItem() { IsCheckable = isCheckable, IsChecked = isCheckable, Margin = new Thickness(0, 4, 0, 0) };
            mi.SetHeaderWithUnderscope(header);
            mi.Click += onClickDelegate;
            miParent.Items.Add(mi);

            return mi;
        }

        /// <summary>
        /// Refreshes the indicators submenu for the active chart. It then raises change
        /// notifications for the three availability properties so bindings reflect the chart that
        /// is active now.
        /// </summary>
        private void MenuCharts_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            RefreshIndicatorsListInSubmenu(menuLoadIndicator);
            RaisePropertyChanged("IsIndicatorsExistOnActiveChart");
            RaisePropertyChanged("IsObjectsExistOnActiveChart");
            RaisePropertyChanged("IsUndoObjectExistsOnActiveChart");
        }

        private void RefreshIndicatorsListInSubmenu(MenuItem rootItem)
        {
            ActiveBarChart?.RefreshIndicatorsList(rootItem);
        }

        /// <summary>
        /// SubmenuOpened bubbles, so marking it handled here keeps the parent charts menu handler
        /// from running again and refreshing the indicators list a second time.
        /// </summary>
        private void MenuLoadIndicator_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Returns false when there is no active bar chart.
        /// </summary>
        public bool IsIndicatorsExistOnActiveChart => (ActiveBarChart?.IsIndicatorsExist ?? false);

        /// <summary>
        /// Created on first access and reused. The can-execute check reads the active chart each
        /// time it is evaluated.
        /// </summary>
        public DelegateCommand ShowIndicatorsListCommand
        {
            get
            {
                if (_showIndicatorsListCommand == null)
                    _showIndicatorsListCommand = new DelegateCommand(ShowIndicatorsList, () => { return IsIndicatorsExistOnActiveChart; });
                return _showIndicatorsListCommand;
            }
        }
        public bool IsObjectsExistOnActiveChart => (ActiveBarChart?.IsObjectsExist ?? false);

        public DelegateCommand ShowObjectsListCommand
        {
            get
            {
                if (_showObjectsListCommand == null)
                    _showObjectsListCommand = new DelegateCommand(ShowObjectsList, () => { return IsObjectsExistOnActiveChart; });
                return _showObjectsListCommand;
            }
        }

        /// <summary>
        /// The ShapeType command parameter is passed directly to DrawObjectModeSelected.
        /// </summary>
        public DelegateCommand<ShapeType> AddObjectCommand
        {
            get
            {
                if (_addObjectCommand == null)
                    _addObjectCommand = new DelegateCommand<ShapeType>((e) =>
                        DrawObjectModeSelected(e));
                return _addObjectCommand;
            }
        }

        /// <summary>
        /// Returns false when there is no active bar chart, which disables the undo command.
        /// </summary>
        public bool IsUndoObjectExistsOnActiveChart => (ActiveBarChart?.IsUndoObjectExists ?? false);

        public DelegateCommand UndoDeleteObjectCommand
        {
            get
            {
                if (_undoDeleteObjectCommand == null)
                    _undoDeleteObjectCommand = new DelegateCommand(UndoDeleteChartObject, () => { return IsUndoObjectExistsOnActiveChart; });
                return _undoDeleteObjectCommand;
            }
        }

        public DelegateCommand RemoveAllArrowsCommand
        {
            get
            {
                if (_removeAllArrowsCommand == null)
                    _removeAllArrowsCommand = new DelegateCommand(RemoveAllArrowsModeSelected);
                return _removeAllArrowsCommand;
            }
        }

        /// <summary>
        /// Only reacts when the templates menu itself opened, because SubmenuOpened also bubbles up
        /// from its nested template items. Closing the menu sets _arMiTmpl back to null, so every
        /// open after a close takes the rebuild path.
        /// </summary>
        private void menuChartsTemplates_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (IsMenuChartsTemplatesEvent(e))
            {
                ZalraVo.Terminal.Settings.Templates.ChartTemplate chartTemplate = GetActiveChartTemplate();

                string[] arTemplates = ChartTemplate.GetStoredTemplateNames();
                if (arTemplates != null && arTemplates.Length > 0)
                {
                    bool isTemplatesUpdated = false;

                    // The items are rebuilt when none exist, when the count differs, or when a
                    // current header is not among the stored names. For example, stored {A, B}
                    // against menu {A, C} rebuilds because C is not found.
                    if (_arMiTmpl == null)
                        isTemplatesUpdated = true;
                    else
                    {
                        if (arTemplates.Length != _arMiTmpl.Length)
                            isTemplatesUpdated = true;

                        foreach (var mi in _arMiTmpl)
                        {
                            if (!arTemplates.Contains(mi.GetHeaderWithUnderscope()))
                            {
                                isTemplatesUpdated = true;
                                break;
                            }
                        }
                    }


                    if (isTemplatesUpdated)
                    {
                        DeleteTemplateMenuItems();

                        _arMiTmpl = new MenuItem[arTemplates.Length];
                        _arMiTmplToDel = new MenuItem[arTemplates.Length];


                        var stockList = GetStockPageList();

                        // Each template gets one child per stock page, a separator, and an "All"
                        // item. Every child's Tag carries the template name for
                        // ChartApplyTemplateClick.
                        for (int i = 0; i < arTemplates.Length; i++)
                        {
                            _arMiTmpl[i] = AddMenuItem(arTemplates[i], menuChartTemplates, ChartTemplateClick);

                            for (int id = 0; id < stockList.Count; id++)
                            {
                                // A page is checked when its ChartProps equals the template loaded
                                // from file. The template file is read once per page per template,
                                // so the work grows with templates times pages.
                                var checkIt = (stockList[id].ChartProps != null &&
                                               stockList[id].ChartProps.Equals(
                                                   ChartTemplate.GetTemplateByFileName(
                                                       ChartTemplate.GetTemplateFilePathByName(arTemplates[i]))));
                                var tempMi = AddMenuItem(stockList[id].Title, _arMiTmpl[i], ChartApplyTemplateClick, checkIt);
                                tempMi.Tag = arTemplates[i];
                            }
                            _arMiTmpl[i].Items.Add(new Separator());
                            MenuItem mi = new MenuItem();
                            mi.Header = "All";
                            mi.Tag = arTemplates[i];
                            mi.Click += ChartApplyTemplateClick;
                            _arMiTmpl[i].Items.Add(mi);

                            //do not allow to delete default 'Blue and White' template
                            if (!arTemplates[i].Equals("Blue and White"))
                                _arMiTmplToDel[i] = AddMenuItem(arTemplates[i], menuChartRemoveTemplate, ChartDeleteTemplateClick);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the active chart's ChartProps, or null when there is no active chart pane or its
        /// content is not an IToolBarControl.
        /// </summary>
        private ZalraVo.Terminal.Settings.Templates.ChartTemplate GetActiveChartTemplate()
        {
            ContentPane contentPane = this.ActiveChartPane;

            if (contentPane != null)
            {
                var tbControl = contentPane.Content as IToolBarControl;
                if (tbControl != null)
                    return tbControl.ChartProps;
            }
            return null;
        }

        /// <summary>
        /// Removes the generated template items when the templates menu closes, so the next open
        /// rebuilds them from disk.
        /// </summary>
        private void menuChartsTemplates_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            if (IsMenuChartsTemplatesEvent(e))
            {
                DeleteTemplateMenuItems();
            }
        }

        /// <summary>
        /// True only when the event's original source is the templates menu itself and not one of
        /// its children.
        /// </summary>
        private bool IsMenuChartsTemplatesEvent(RoutedEventArgs e)
        {
            if (e != null && e.OriginalSource != null)
            {
                if (e.OriginalSource is MenuItem mi && mi == menuChartTemplates)
                    return true;
            }
            return false;
        }

        private void DeleteTemplateMenuItems()
        {
            DeleteMenuItemsFromParrentMenu(ref _arMiTmpl, ref menuChartTemplates);
            DeleteMenuItemsFromParrentMenu(ref _arMiTmplToDel, ref menuChartRemoveTemplate);
        }

        /// <summary>
        /// arMi is passed by ref so that setting it to null at the end clears the caller's field.
        /// Null slots are skipped by the null check before the handler is detached.
        /// </summary>
        private void DeleteMenuItemsFromParrentMenu(ref MenuItem[] arMi, ref MenuItem menu)
        {
            if (arMi != null)
            {
                foreach (var mi in arMi)
                {
                    if (menu.Items.Contains(mi))
                        menu.Items.Remove(mi);

                    if (mi != null)
                        mi.Click -= ChartTemplateClick;
                }
            }

            arMi = null;
        }

        void ChartTemplateClick(object sender, RoutedEventArgs routedEventArgs)
        {
            
        }
        /// <summary>
        /// Tag carries the template name. The "All" item applies the template to every chart. Any
        /// other item applies it to the first chart pane whose title equals the item's header, so
        /// charts that share a title resolve to the first match.
        /// </summary>
        void ChartApplyTemplateClick(object sender, RoutedEventArgs routedEventArgs)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null) return;

            var templatePath = ChartTemplate.GetTemplateFilePathByName(mi.Tag.ToString());

            if (mi.Header.ToString() == "All")
                ApplyTemplateToAllCharts(ChartTemplate.GetTemplateByFileName(templatePath));
            else
            {
                var cpList = GetContentPaneChartList(false);
                var contentPane = cpList.Find(cp => (cp.Content is IToolBarControl ctrl && ctrl.Title == mi.GetHeaderWithUnderscope()));

                ApplyTemplate(templatePath, contentPane.Content as NevronStockPageControl, contentPane);
            }
        }
        /// <summary>
        /// Asks for confirmation with a localized message, then deletes the template file. A failed
        /// delete is reported with the exception message. The menu shows the change on its next
        /// open, because closing it clears the generated items.
        /// </summary>
        void ChartDeleteTemplateClick(string templateName)
        {
            var appName = LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null);
            var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "sureToDeleteTemplate", null), templateName);
            if (MessageBox.Show(message, appName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var fileName = ZalraVo.Terminal.Settings.Templates.ChartTemplate.GetTemplateFilePathByName(templateName);
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    message = string.Format("Error deleting '{0}' template: {1}", templateName, ex.Message);
                    MessageBox.Show(message, appName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The item's header is the template name, which was set from the stored names when the
        /// menu was built.
        /// </summary>
        void ChartDeleteTemplateClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (sender is MenuItem mi)
                ChartDeleteTemplateClick(mi.GetHeaderWithUnderscope());
        }

        private void Menu_ChartSaveTemplateClick(object sender, RoutedEventArgs e)
        {
            Menu_ChartSaveTemplateClick();
        }

        /// <summary>
        /// Makes sure the template folder exists first. With no template passed in, it clones the
        /// active chart's ChartProps so the object serialized is a copy and not the live chart
        /// settings.
        /// </summary>
        private void Menu_ChartSaveTemplateClick(ZalraVo.Terminal.Settings.Templates.ChartTemplate chartTemplate = null)
        {
            ZalraVo.Terminal.Settings.Templates.ChartTemplate.CreateTemplateFolder();

            if (chartTemplate == null)
            {
                ContentPane contentPane = this.ActiveChartPane;
                if (contentPane != null)
                {
                    NevronStockPageControl chart = contentPane.Content as NevronStockPageControl;
                    chartTemplate = (ChartTemplate)chart.ChartProps.Clone();
                }
            }

            if (chartTemplate != null)
            {
                string filename = SelectTemplateFileName(ChartTemplate.ChartTemplateDir, false, LocalizeDictionary.GetLocalizedString("Strings", "saveTemplate", null));
                // A null or empty file name skips saving. A serialization failure is shown in a
                // message box instead of being thrown.
                if (!string.IsNullOrEmpty(filename))
                {
                    try
                    {
                        DataContractXmlSerializer<ChartTemplate>.Serialize(chartTemplate, filename);
                    }
                    catch (Exception ex)
                    {
                        string appName = LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null);
                        string message = string.Format("Error saving '{0}' template: {1}", filename, ex.Message);

                        MessageBox.Show(message, appName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        private void Menu_ChartLoadTemplateClick(object sender, RoutedEventArgs e)
        {
            Menu_ChartLoadTemplateClick();
        }

        /// <summary>
        /// _fileDialogResult is read after SelectTemplateFileName returns and picks the target. The
        /// active chart gets the file itself, while all charts get a template loaded from the file.
        /// Any other result does nothing.
        /// </summary>
        private void Menu_ChartLoadTemplateClick()
        {
            ZalraVo.Terminal.Settings.Templates.ChartTemplate.CreateTemplateFolder();

            ContentPane contentPane = this.ActiveChartPane;
            if (contentPane != null)
            {
                NevronStockPageControl chart = contentPane.Content as NevronStockPageControl;
                if (chart != null)
                {
                    string filename = SelectTemplateFileName(ChartTemplate.ChartTemplateDir, true, LocalizeDictionary.GetLocalizedString("Strings", "loadTemplate", null));
                    // File.Exists returns false for a null or empty name, so a dialog that yields
                    // no file leaves the chart unchanged.
                    if (File.Exists(filename))
                    {
                        if (_fileDialogResult == FileDialogResult.Open_SelectedChart)
                        {
                            ApplyTemplate(filename, chart, contentPane);
                        }
                        else if (_fileDialogResult == FileDialogResult.Open_AllCharts)
                        {
                            ApplyTemplateToAllCharts(ChartTemplate.GetTemplateByFileName(filename));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a template only when the chosen file exists and the dialog result is
        /// Open_SelectedChart, and returns null otherwise. loadToAllChartsVisibility is passed on
        /// to the file dialog.
        /// </summary>
        private ChartTemplate ChartOnGetLoadedChartTemplate(bool loadToAllChartsVisibility = true)
        {
            string filename = SelectTemplateFileName(ChartTemplate.ChartTemplateDir, true, LocalizeDictionary.GetLocalizedString("Strings", "loadTemplate", null), loadToAllChartsVisibility);
            if (File.Exists(filename)
                && _fileDialogResult == FileDialogResult.Open_SelectedChart)
            {
                return ChartTemplate.GetTemplateByFileName(filename);
            }
            return null;
        }
        }
}

/*
 * Builds and edits the indicator list for one chart. The constructor puts each indicator line
 * under a row for its indicator window, collects indicators without lines into one trailing group,
 * and colors entries from a palette chosen by theme. Selection arrives through SelectedItem, which
 * is split into three typed selections that control command availability and ribbon captions. The
 * commands edit, delete, reorder, hide and show entries by changing the row collections and the
 * Indicators list, and report each change through events or Messenger notifications.
 * UpdateIndicator and UpdateIndicatorWindow take edited models back and refresh the matching rows.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    /// <summary>
    /// Passes the indicator template to the base class and keeps a separate list of its indicators
    /// in Indicators. IndicatorWindows holds window rows, each with its line rows, plus at most one
    /// group that the constructor adds for indicators without lines.
    /// </summary>
    public class IndicatorsListViewModel : ViewModelBase<Terminal.Settings.Templates.Indicators>
    {
        private string _title;
        /// <summary>
        /// Backing field for SelectedItem. Writing it directly skips the setter, so the typed
        /// selections are not updated and the captions are not refreshed.
        /// </summary>
        public object _selectedItem;
        private ExtendedIndicatorLineViewModel _selectedIndicatorLine;
        private IndicatorWindowViewModel _selectedIndicatorWindow;
        private IndicatorWithoutOutputsViewModel _selectedIndicatorWithoutOutputs;
        /// <summary>
        /// Replaced as a whole in the constructor; after that, deletions and moves change it in
        /// place.
        /// </summary>
        private ObservableCollection<BaseIndicatorWindowViewModel> _indicatorsWindows = new ObservableCollection<BaseIndicatorWindowViewModel>();
        
        /// <summary>
        /// Two 20-entry palettes indexed by indicator number modulo their count. The Palette
        /// property picks one by theme name, and both lists must stay non-empty because
        /// GetIndicatorColor divides by their count.
        /// </summary>
        private readonly List<System.Windows.Media.Color> _indicatorColorsPaletteLight = new List<System.Windows.Media.Color>()
        {
            System.Windows.Media.Color.FromRgb(255, 109, 62),
            System.Windows.Media.Color.FromRgb(255, 178, 70),
            System.Windows.Media.Color.FromRgb(255, 243, 43),
            System.Windows.Media.Color.FromRgb(140, 239, 11),
            System.Windows.Media.Color.FromRgb(6, 223, 31),
            System.Windows.Media.Color.FromRgb(0, 240, 227),
            System.Windows.Media.Color.FromRgb(23, 198, 255),
            System.Windows.Media.Color.FromRgb(98, 153, 254),
            System.Windows.Media.Color.FromRgb(146, 106, 255),
            System.Windows.Media.Color.FromRgb(254, 106, 216),
            System.Windows.Media.Color.FromRgb(255, 77, 77),
            System.Windows.Media.Color.FromRgb(252, 139, 63),
            System.Windows.Media.Color.FromRgb(255, 202, 60),
            System.Windows.Media.Color.FromRgb(207, 240, 1),
            System.Windows.Media.Color.FromRgb(66, 241, 2),
            System.Windows.Media.Color.FromRgb(18, 231, 164),
            System.Windows.Media.Color.FromRgb(1, 216, 245),
            System.Windows.Media.Color.FromRgb(59, 171, 255),
            System.Windows.Media.Color.FromRgb(95, 122, 255),
            System.Windows.Media.Color.FromRgb(196, 106, 255),
        };
        /// <summary>
        /// Same length as the other palette, so an indicator number maps to the same index in
        /// either list.
        /// </summary>
        private readonly List<System.Windows.Media.Color> _indicatorColorsPaletteDark = new List<System.Windows.Media.Color>()
        {
            System.Windows.Media.Color.FromRgb(215, 52, 0),
            System.Windows.Media.Color.FromRgb(223,130,0),
            System.Windows.Media.Color.FromRgb(196,185,0),
            System.Windows.Media.Color.FromRgb(83,141,7),
            System.Windows.Media.Color.FromRgb(6, 200, 31),
            System.Windows.Media.Color.FromRgb(0, 138, 131),
            System.Windows.Media.Color.FromRgb(0, 133, 190),
            System.Windows.Media.Color.FromRgb(2, 89, 248),
            System.Windows.Media.Color.FromRgb(146, 106, 255),
            System.Windows.Media.Color.FromRgb(253, 5, 189),
            System.Windows.Media.Color.FromRgb(230, 0, 0),
            System.Windows.Media.Color.FromRgb(210, 86, 3),
            System.Windows.Media.Color.FromRgb(213, 155, 0),
            System.Windows.Media.Color.FromRgb(119, 138, 1),
            System.Windows.Media.Color.FromRgb(38, 140, 1),
            System.Windows.Media.Color.FromRgb(18, 200, 145),
            System.Windows.Media.Color.FromRgb(1, 126, 143),
            System.Windows.Media.Color.FromRgb(0, 121, 212),
            System.Windows.Media.Color.FromRgb(0, 42, 248),
            System.Windows.Media.Color.FromRgb(156, 4, 255)
        };

        /// <summary>
        /// The initial captions use the generic keys, the same ones as the no-selection branch of
        /// UpdateButtonCaptions, so the ribbon reads correctly before anything is selected.
        /// </summary>
        private string _editButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "editBtn");
        private string _deleteButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "deleteBtn");
        private string _hideButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "hide");
        private string _showButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "show");

        /// <summary>
        /// The deletion and change events are raised before the local collections change, so a
        /// handler still finds the indicator or window in Indicators and IndicatorWindows.
        /// </summary>
        public event Action<Indicator> IndicatorDeleted;
        public event Action<IndicatorWindow> WindowDeleted;
        public event Action<Indicator> IndicatorChanged;
        public event Action<IndicatorWindow> WindowChanged;
        public event Action<IndicatorWindow> IndicatorLinePositionsChanged;
        public event Action<IEnumerable<IndicatorWindow>> WindowPositionChanged;
        /// <summary>
        /// The hide and show notifications carry the indicator Guid and the line's series name and
        /// window id, all read from the selected line row.
        /// </summary>
        public event Action<string/*indicatorGuid*/, string/*seriesName*/, int/*windowId*/> IndicatorLineHidden;
        public event Action<string/*indicatorGuid*/, string/*seriesName*/, int/*windowId*/> IndicatorLineShown;

        /// <summary>
        /// Builds all rows in one pass. Each line gets a window id, a number and a color, then the
        /// windows are filled with their lines, and finally the commands are wired to their
        /// can-execute predicates.
        /// </summary>
        public IndicatorsListViewModel(Terminal.Settings.Templates.Indicators indicators, IndicatorWindows windows, string chartSybmol, string chartPeriodicity) : base(indicators)
        {
            // The localized title is used as a format string, with the chart symbol and
            // periodicity as its arguments.
            Title = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "indicatorsListTitle"), chartSybmol, chartPeriodicity);
            // A new list over the same indicators, so removing or replacing entries here does not
            // change the collection passed to the base class.
            Indicators = new List<Indicator>(indicators);

            var indicatorLines = new List<ExtendedIndicatorLineViewModel>(Indicators.Count);
            var indicatorsWithoutOutputs = new List<IndicatorWithoutOutputsViewModel>(Indicators.Count);

            // Stays true only while no line lands in window 0. Once any line does, the window loop
            // below keeps the window 0 row; otherwise that row is left out.
            var windowIdsList = true;
            // One number per indicator, starting at 1, shared by all of its lines and used to pick
            // the palette color. For example, with indicators A (two lines), B (no lines) and C
            // (one line), A's lines get 1, B gets 2 in the no-outputs group, and C's line gets 3.
            var firstIndicatorNumber = 1;

            foreach (var indic in Indicators)
            {
                if (indic.Lines.Count > 0)
                {
                    foreach (var line in indic.Lines)
                    {
                        // A line without a window id takes the indicator's window when the
                        // indicator is shown separately, and window 0 otherwise. This writes into
                        // the line model itself, so later lookups by WindowId see the assigned
                        // value.
                        if (line.WindowId == null)
                            line.WindowId = indic.ShowInSeparateWindow ? indic.WindowId : 0;
                        if (line.WindowId == 0)
                            windowIdsList = false;

                        indicatorLines.Add(new ExtendedIndicatorLineViewModel(line, indic.Name, indic.Guid, firstIndicatorNumber, GetIndicatorColor(firstIndicatorNumber)));
                    }
                }
                else
                {
                    // Indicators with no lines still use up a number, so a later indicator's color
                    // does not depend on whether earlier ones have lines.
                    indicatorsWithoutOutputs.Add(new IndicatorWithoutOutputsViewModel(indic.Name, indic.Guid, firstIndicatorNumber, GetIndicatorColor(firstIndicatorNumber)));
                }

                firstIndicatorNumber++;
            }

            // Rows follow the order of the windows collection, and each row gets only the lines
            // whose WindowId equals its own. A line whose id matches no window appears in no row.
            var indicatorWindowViewModels = new List<BaseIndicatorWindowViewModel>();
            for (var index = 0; index < windows.Count; index++)
            {
                var window = windows[index];
                // Example: for windows with ids 0, 2 and 5, if no line has window id 0, only rows
                // 2 and 5 are created; with one line in window 0, all three rows appear.
                if (!windowIdsList || window.WindowId != 0)
                    indicatorWindowViewModels.Add(new IndicatorWindowViewModel(window, indicatorLines.Where(l => l.WindowId == window.WindowId).ToList()));
            }

            // The no-outputs group is appended after all windows, so after construction it is the
            // last row.
            if (indicatorsWithoutOutputs.Count > 0)
            {
                indicatorWindowViewModels.Add(new NotSpecifiedIndicatorWindowViewModel(indicatorsWithoutOutputs));
            }

            IndicatorWindows = new ObservableCollection<BaseIndicatorWindowViewModel>(indicatorWindowViewModels);

            // Edit differs from Delete by requiring a positive WindowId for a selected window row,
            // so a window 0 row passes the Delete predicate but not the Edit one.
            DeleteIndicatorCommand = new DelegateCommand(OnDeleteIndicatorCommand, () => SelectedIndicatorLine != null || SelectedIndicatorWithoutOutputs != null || SelectedIndicatorWindow != null);
            EditCommand = new DelegateCommand(EditCommandExecute, () => SelectedIndicatorLine != null || SelectedIndicatorWithoutOutputs != null || (SelectedIndicatorWindow != null && SelectedIndicatorWindow.WindowId > 0));
            // Up and Down are enabled when either the line rule or the window rule allows a move.
            // With nothing selected, both rules are false because the indexes are -1.
            UpIndicatorCommand = new DelegateCommand(UpIndicatorCommandExecute, () => CanExecuteUpLineCommand || CanExecuteUpWindowCommand);
            DownIndicatorCommand = new DelegateCommand(DownIndicatorCommandExecute, () => CanExecuteDownLineCommand || CanExecuteDownWindowCommand);
            HideIndicatorLineCommand = new DelegateCommand(HideIndicatorLineCommandExecute, () => CanExecuteHideIndicatorLineCommand);
            ShowIndicatorLineCommand = new DelegateCommand(ShowIndicatorLineCommandExecute, () => CanExecuteShowIndicatorLineCommand);
        }

        /// <summary>
        /// Set once in the constructor; the setter raises no change notification.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Single entry point for selection. The value goes to each typed selection whose type it
        /// matches and the others become null, so setting null clears all three. The captions are
        /// refreshed before SelectedItem is announced.
        /// </summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                SelectedIndicatorLine = _selectedItem as ExtendedIndicatorLineViewModel;
                SelectedIndicatorWindow = _selectedItem as IndicatorWindowViewModel;
                SelectedIndicatorWithoutOutputs = _selectedItem as IndicatorWithoutOutputsViewModel;

                UpdateButtonCaptions(); //refresh button caption after select item

                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// The working list of indicators. Edits replace entries by Guid, deletions remove them,
        /// and the command handlers look indicators up here by the Guid stored on the selected row.
        /// </summary>
        public List<Indicator> Indicators { get; set; }

        /// <summary>
        /// This setter and the next two raise no notification of their own. Within this class they
        /// are written only by the SelectedItem setter, which announces the change.
        /// </summary>
        public ExtendedIndicatorLineViewModel SelectedIndicatorLine
        {
            get { return _selectedIndicatorLine; }
            set { _selectedIndicatorLine = value; }
        }

        public IndicatorWindowViewModel SelectedIndicatorWindow
        {
            get { return _selectedIndicatorWindow; }
            set { _selectedIndicatorWindow = value; }
        }

        public IndicatorWithoutOutputsViewModel SelectedIndicatorWithoutOutputs
        {
            get { return _selectedIndicatorWithoutOutputs; }
            set { _selectedIndicatorWithoutOutputs = value; }
        }

        /// <summary>
        /// Assigning a new collection raises a notification. In-place changes rely on the
        /// collection's own events, and the delete and move handlers also raise this property name
        /// after window-level changes.
        /// </summary>
        public ObservableCollection<BaseIndicatorWindowViewModel> IndicatorWindows
        {
            get { return _indicatorsWindows; }
            set
            {
                _indicatorsWindows = value;
                RaisePropertyChanged(nameof(IndicatorWindows));
            }
        }

        /// <summary>
        /// Returns the window models in current row order, which is the order WindowPositionChanged
        /// receives after a move. Rows whose Window is null are skipped.
        /// </summary>
        public List<IndicatorWindow> GetIndicatorWindowsList()
        {
            if (IndicatorWindows == null)
                return new List<IndicatorWindow>();

            return IndicatorWindows
                .Select(viewModel => viewModel.Window)
                .Where(window => window != null).ToList();
        }

        /// <summary>
        /// Read on each call, so the theme current at that moment decides the palette. Colors
        /// already given to rows are not updated here when the theme changes.
        /// </summary>
        private List<System.Windows.Media.Color> Palette
        {
            get
            {
                if (Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "generic")
                    return _indicatorColorsPaletteLight;

                return _indicatorColorsPaletteDark;
            }
        }

        /// <summary>
        /// Indicator numbers start at 1, so subtracting 1 gives a zero-based index that wraps every
        /// 20 numbers. For example, 1 and 21 both map to index 0, and 22 maps to index 1. The
        /// number must be at least 1, or the index is negative.
        /// </summary>
        private System.Windows.Media.Color GetIndicatorColor(int indicatorNumber)
        {
            var palette = Palette;
            return palette[(indicatorNumber - 1) % palette.Count];
        }

        #region Window/Line Management

        public DelegateCommand EditCommand { get; private set; }

        /// <summary>
        /// Checks the selections in this order: line, indicator without outputs, window, and sends
        /// at most one message. An indicator is sent as the result of Clone() rather than the
        /// object held in Indicators; a window is sent as the row's own model.
        /// </summary>
        public void EditCommandExecute()
        {
            if (SelectedIndicatorLine != null)
            {
                var changedInd = Indicators.FirstOrDefault(i => i.Guid == SelectedIndicatorLine.IndicatorGuid);
                if (changedInd != null)
                    Messenger.Default.Send(new NotificationMessage(this, changedInd.Clone(), "EditIndicator"));
            }
            else if (SelectedIndicatorWithoutOutputs != null)
            {
                var changedInd = Indicators.FirstOrDefault(i => i.Guid == SelectedIndicatorWithoutOutputs.IndicatorGuid);
                if (changedInd != null)
                    Messenger.Default.Send(new NotificationMessage(this, changedInd.Clone(), "EditIndicator"));
            }
            else if (SelectedIndicatorWindow != null)
            {
                Messenger.Default.Send(new NotificationMessage(this, SelectedIndicatorWindow.Window, "EditIndicatorWindow"));
            }
        }

        /// <summary>
        /// IndicatorChanged fires first, then every entry with the same Guid is replaced, then each
        /// line row is refreshed in place. A line is matched by Id first and by Name only when no
        /// Id matches; a line with no matching row is skipped, not added.
        /// </summary>
        public void UpdateIndicator(Indicator indic)
        {
            IndicatorChanged?.Invoke(indic);
            for (int i = 0; i < Indicators.Count; i++)
            {
                if (Indicators[i].Guid == indic.Guid)
                    Indicators[i] = indic;
            }
            foreach (var line in indic.Lines)
            {
                // A line without its own window id falls back to the indicator's window id. The
                // first row with that id is used only if it is an IndicatorWindowViewModel; an
                // indicator with no lines has nothing to refresh here.
                var window = IndicatorWindows.FirstOrDefault(w => w.WindowId == (line.WindowId ?? indic.WindowId)) as IndicatorWindowViewModel;
                if (window != null)
                {
                    var indicatorLine = window.IndicatorLines.FirstOrDefault(l => l.IndicatorGuid == indic.Guid && l.Id == line.Id)
                        ?? window.IndicatorLines.FirstOrDefault(l => l.IndicatorGuid == indic.Guid && l.Name == line.Name);
                    if (indicatorLine != null)
                        indicatorLine.UpdateModel(line);
                }
            }
        }

        /// <summary>
        /// After the event, the row with the same WindowId is selected again through SelectedItem,
        /// which also refreshes the captions. If no row matches, the selection is cleared.
        /// </summary>
        public void UpdateIndicatorWindow(IndicatorWindow window)
        {
            WindowChanged?.Invoke(window);
            SelectedItem = IndicatorWindows?.FirstOrDefault(w => w.WindowId == window.WindowId);
        }

        public DelegateCommand DeleteIndicatorCommand { get; private set; }

        /// <summary>
        /// Handles two cases by selection. An indicator, selected through one of its lines or its
        /// no-outputs row, is removed everywhere it appears; a selected window row is removed
        /// together with its lines.
        /// </summary>
        private void OnDeleteIndicatorCommand()
        {
            if (SelectedIndicatorLine != null || SelectedIndicatorWithoutOutputs != null)
            {
                var indGuid = SelectedIndicatorLine != null ? SelectedIndicatorLine.IndicatorGuid : SelectedIndicatorWithoutOutputs?.IndicatorGuid;
                var indicator = Indicators.FirstOrDefault(i => i.Guid == indGuid);
                if (indicator != null)
                {
                    IndicatorDeleted?.Invoke(indicator);
                    Indicators.Remove(indicator);

                    // Taken before any removal, while the deleted line is still in its window;
                    // afterwards IndexOf would return -1.
                    int selectedLineIndex = SelectedLineIndex;
                    object siblingLine = null;
                    if (IndicatorWindows != null)
                    {
                        // Walks backwards because empty windows are removed during the loop, and
                        // removing at index i leaves the indexes of the entries not yet visited
                        // unchanged.
                        for (int i = IndicatorWindows.Count - 1; i >= 0; i--)
                        {
                            var window = IndicatorWindows[i];
                            var indicatorWindow = window as IndicatorWindowViewModel;
                            if (indicatorWindow != null)
                            {
                                // Materialized with ToList so the removals below don't change the
                                // sequence being enumerated.
                                var lines = indicatorWindow.IndicatorLines.Where(line => line.IndicatorGuid == indicator.Guid).ToList();
                                foreach (var line in lines)
                                {
                                    indicatorWindow.IndicatorLines.Remove(line);
                                }

                                // A window left with no lines is removed as a whole; this includes
                                // window 0 when its last line goes.
                                if (indicatorWindow.IndicatorLines.Count == 0)
                                {
                                    IndicatorWindows.Remove(indicatorWindow);
                                }
                            }
                            else
                            {
                                var notSpecWindow = window as NotSpecifiedIndicatorWindowViewModel;
                                if (notSpecWindow != null)
                                {
                                    var ind = notSpecWindow.Indicators.FirstOrDefault(line => line.IndicatorGuid == indicator.Guid);
                                    if (ind != null)
                                    {
                                        notSpecWindow.Indicators.Remove(ind);
                                    }

                                    if (notSpecWindow.Indicators.Count == 0)
                                    {
                                        IndicatorWindows.Remove(notSpecWindow);
                                    }
                                }
                            }
                        }

                        // SelectedIndicatorLine still points at the deleted line, so this resolves
                        // the lines left in that line's window. The line at the same index is
                        // selected, or the last line when the index is past the end. Example:
                        // deleting b from [a, b, c] selects c, and deleting c selects b. If the
                        // window was removed, or a no-outputs row was selected, the list is empty
                        // and the selection is cleared.
                        var levelLines = LinesInOneLevelWithSelectedLine;
                        if (levelLines.Count > 0)
                            siblingLine = selectedLineIndex < levelLines.Count ? levelLines[selectedLineIndex] : levelLines[levelLines.Count - 1];
                    }

                    SelectedItem = siblingLine;
                }
            }
            else if (SelectedIndicatorWindow != null)
            {
                // The window model is reported before the row leaves the list; Indicators is not
                // changed here.
                WindowDeleted?.Invoke(SelectedIndicatorWindow.Window);

                // The index is recorded before removal, so the row that moves into that position
                // becomes the new selection, or the last row when the deleted one was last. For
                // example, deleting the row at index 1 of three selects the row that was at index
                // 2.
                var selIndex = IndicatorWindows.IndexOf(SelectedIndicatorWindow);
                object siblingWindow = null;

                IndicatorWindows.Remove(SelectedIndicatorWindow);

                if (IndicatorWindows.Count > 0)
                    siblingWindow = selIndex < IndicatorWindows.Count ? IndicatorWindows[selIndex] : IndicatorWindows[IndicatorWindows.Count - 1];

                RaisePropertyChanged(nameof(IndicatorWindows));
                SelectedItem = siblingWindow;
            }
        }

        public DelegateCommand HideIndicatorLineCommand { get; }

        /// <summary>
        /// Hides the row first, then sets the model line's Type to SetType.None so the indicator in
        /// Indicators records the hidden state. The line is matched by Id, falling back to Name.
        /// The event fires only when the indicator is found in Indicators.
        /// </summary>
        public void HideIndicatorLineCommandExecute()
        {
            if (SelectedIndicatorLine != null)
            {
                SelectedIndicatorLine.Hide();

                var indicator = Indicators.FirstOrDefault(i => i.Guid == SelectedIndicatorLine.IndicatorGuid);
                if (indicator != null)
                {
                    var indicatorLine = indicator.Lines.FirstOrDefault(l => l.Id == SelectedIndicatorLine.Id) ?? indicator.Lines.FirstOrDefault(l => l.Name == SelectedIndicatorLine.Name);
                    if (indicatorLine != null)
                        indicatorLine.Type = SetType.None;

                    IndicatorLineHidden?.Invoke(indicator.Guid, SelectedIndicatorLine.SeriesName, SelectedIndicatorLine.WindowId);
                }
            }
        }

        /// <summary>
        /// For a selected line, exactly one of Hide and Show is enabled, depending on IsVisible;
        /// both are disabled when no line is selected.
        /// </summary>
        public bool CanExecuteHideIndicatorLineCommand
        {
            get { return SelectedIndicatorLine != null && SelectedIndicatorLine.IsVisible; }
        }

        public DelegateCommand ShowIndicatorLineCommand { get; }

        /// <summary>
        /// Works like the hide handler, except that Type is set to the line's DefaultType, not to
        /// the value it had before hiding.
        /// </summary>
        public void ShowIndicatorLineCommandExecute()
        {
            if (SelectedIndicatorLine != null)
            {
                SelectedIndicatorLine.Show();

                var indicator = Indicators.FirstOrDefault(i => i.Guid == SelectedIndicatorLine.IndicatorGuid);
                if (indicator != null)
                {
                    var indicatorLine = indicator.Lines.FirstOrDefault(l => l.Id == SelectedIndicatorLine.Id) ?? indicator.Lines.FirstOrDefault(l => l.Name == SelectedIndicatorLine.Name);
                    if (indicatorLine != null)
                        indicatorLine.Type = indicatorLine.DefaultType;

                    IndicatorLineShown?.Invoke(indicator.Guid, SelectedIndicatorLine.SeriesName, SelectedIndicatorLine.WindowId);
                }
            }
        }

        public bool CanExecuteShowIndicatorLineCommand
        {
            get { return SelectedIndicatorLine != null && !SelectedIndicatorLine.IsVisible; }
        }

        public DelegateCommand UpIndicatorCommand { get; private set; }

        public DelegateCommand DownIndicatorCommand { get; private set; }

        /// <summary>
        /// Moves the selected line within its window, or the selected window row within the list.
        /// The saved selection is assigned back only when UpElement reports a move, which announces
        /// SelectedItem again after the reorder and recomputes the captions. A line move raises
        /// IndicatorLinePositionsChanged with the parent window model; a window move raises
        /// WindowPositionChanged with all window models in their new order.
        /// </summary>
        public void UpIndicatorCommandExecute()
        {
            if (SelectedIndicatorLine != null)
            {
                var selItem = SelectedIndicatorLine;

                var window = ParentWindowOfSelectedLine;
                if (window != null && window.IndicatorLines.UpElement(SelectedIndicatorLine))
                {
                    window.UpdateIndicatorLines();
                    IndicatorLinePositionsChanged?.Invoke(window.Window);
                    SelectedItem = selItem;
                }
            }
            else if (SelectedIndicatorWindow != null)
            {
                var selItem = SelectedIndicatorWindow;

                if (IndicatorWindows.UpElement(SelectedIndicatorWindow))
                {
                    WindowPositionChanged?.Invoke(GetIndicatorWindowsList());
                    RaisePropertyChanged(nameof(IndicatorWindows));

                    SelectedItem = selItem;
                }
            }
        }

        /// <summary>
        /// Same flow as moving up, but using DownElement.
        /// </summary>
        public void DownIndicatorCommandExecute()
        {
            if (SelectedIndicatorLine != null)
            {
                var selItem = SelectedIndicatorLine;

                var window = ParentWindowOfSelectedLine;
                if (window != null && window.IndicatorLines.DownElement(SelectedIndicatorLine))
                {
                    window.UpdateIndicatorLines();
                    IndicatorLinePositionsChanged?.Invoke(window.Window);
                    SelectedItem = selItem;
                }
            }
            else if (SelectedIndicatorWindow != null)
            {
                var selItem = SelectedIndicatorWindow;

                if (IndicatorWindows.DownElement(SelectedIndicatorWindow))
                {
                    WindowPositionChanged?.Invoke(GetIndicatorWindowsList());
                    RaisePropertyChanged(nameof(IndicatorWindows));

                    SelectedItem = selItem;
                }
            }
        }

        /// <summary>
        /// SelectedLineIndex is -1 when no line is selected, so this is then false; the first line
        /// of a window cannot move up.
        /// </summary>
        public bool CanExecuteUpLineCommand
        {
            get { return SelectedLineIndex > 0; }
        }

        /// <summary>
        /// With no selected line the list is empty, so the test is -1 &lt; -1, which is false. In a
        /// window of three lines, only the lines at indexes 0 and 1 can move down.
        /// </summary>
        public bool CanExecuteDownLineCommand
        {
            get { return SelectedLineIndex < LinesInOneLevelWithSelectedLine.Count - 1; }
        }

        /// <summary>
        /// A window row can move up if it has a positive WindowId and sits at index 2 or later, or
        /// if it sits at index 1 and the row at index 0 has a positive WindowId. With rows for
        /// windows 0, 3 and 5, row 3 stays below window 0 while row 5 can move up; with rows 3 and
        /// 5, row 5 can move to the top.
        /// </summary>
        public bool CanExecuteUpWindowCommand
        {
            get { return (SelectedIndicatorWindow != null) && (SelectedIndicatorWindow.WindowId > 0 && SelectedWindowIndex > 1 || SelectedWindowIndex == 1 && IndicatorWindows[0].WindowId > 0); }
        }

        /// <summary>
        /// Requires a positive WindowId for both the selected row and the row after it, so no row
        /// moves past a following entry whose WindowId is 0 or less.
        /// </summary>
        public bool CanExecuteDownWindowCommand
        {
            get { return (SelectedIndicatorWindow != null) && SelectedIndicatorWindow.WindowId > 0 && SelectedWindowIndex < IndicatorWindows.Count - 1 && IndicatorWindows[SelectedWindowIndex + 1].WindowId > 0; }
        }

        /// <summary>
        /// Finds the window row by the selected line's WindowId rather than by containment, so it
        /// still works after the line has been removed from that window.
        /// </summary>
        public IndicatorWindowViewModel ParentWindowOfSelectedLine
        {
            get
            {
                if (IndicatorWindows == null || SelectedIndicatorLine == null)
                    return null;
                return IndicatorWindows.OfType<IndicatorWindowViewModel>().FirstOrDefault(iw => iw.WindowId == SelectedIndicatorLine.WindowId);
            }
        }

        /// <summary>
        /// Returns a copy of the window's lines, so callers can keep it while the window's
        /// collection changes. The list is empty when no line is selected or its window row is
        /// gone.
        /// </summary>
        public List<ExtendedIndicatorLineViewModel> LinesInOneLevelWithSelectedLine
        {
            get
            {
                var window = ParentWindowOfSelectedLine;
                if (window == null)
                    return new List<ExtendedIndicatorLineViewModel>();
                else
                    return window.IndicatorLines.ToList();
            }
        }

        /// <summary>
        /// Position of the selected line inside its window, or -1 when no line is selected or the
        /// line is not in that window.
        /// </summary>
        public int SelectedLineIndex
        {
            get
            {
                int index = -1;
                if (SelectedIndicatorLine != null)
                    index = LinesInOneLevelWithSelectedLine.IndexOf(SelectedIndicatorLine);
                return index;
            }
        }

        /// <summary>
        /// Position of the selected window row in IndicatorWindows, or -1 when no window row is
        /// selected.
        /// </summary>
        public int SelectedWindowIndex
        {
            get
            {
                int index = -1;
                if (SelectedIndicatorWindow != null)
                    index = IndicatorWindows.IndexOf(SelectedIndicatorWindow);
                return index;
            }
        }

        #endregion

        #region Ribbon Button Management

        /// <summary>
        /// Each caption setter ignores an unchanged value, so selecting another item of the same
        /// kind raises no caption notifications.
        /// </summary>
        public string EditButtonCaption
        {
            get { return _editButtonCaption; }
            set
            {
                if (_editButtonCaption == value)
                    return;

                _editButtonCaption = value;
                RaisePropertyChanged(nameof(EditButtonCaption));
            }
        }

        public string DeleteButtonCaption
        {
            get { return _deleteButtonCaption; }
            set
            {
                if (_deleteButtonCaption == value)
                    return;

                _deleteButtonCaption = value;
                RaisePropertyChanged(nameof(DeleteButtonCaption));
            }
        }

        public string HideButtonCaption
        {
            get { return _hideButtonCaption; }
            set
            {
                if (_hideButtonCaption == value)
                    return;

                _hideButtonCaption = value;
                RaisePropertyChanged(nameof(HideButtonCaption));
            }
        }

        public string ShowButtonCaption
        {
            get { return _showButtonCaption; }
            set
            {
                if (_showButtonCaption == value)
                    return;

                _showButtonCaption = value;
                RaisePropertyChanged(nameof(ShowButtonCaption));
            }
        }

        /// <summary>
        /// Picks the caption set by selection kind: indicator keys for a line or no-outputs row,
        /// window keys for a window row, and the generic keys otherwise. Hide and show keep their
        /// generic text for a window row, where those commands are disabled.
        /// </summary>
        private void UpdateButtonCaptions()
        {
            if (SelectedIndicatorLine != null || SelectedIndicatorWithoutOutputs != null)
            {
                EditButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "editIndicatorBtn");
                DeleteButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "deleteIndicatorBtn");
                HideButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "hideSeriesBtn");
                ShowButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "showSeriesBtn");
            }
            else if (SelectedIndicatorWindow != null)
            {
                EditButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "editWindowBtn");
                DeleteButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "deleteWindowBtn");
                HideButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "hide");
                ShowButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "show");
            }
            else
            {
                EditButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "editBtn");
                DeleteButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "deleteBtn");
                HideButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "hide");
                ShowButtonCaption = LocalizeDictionary.GetLocalizedString("Strings", "show");
            }
        }
        #endregion
    }
}

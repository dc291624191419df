/*
 * Shows a modal window where the user picks a symbol, bars or ticks, a bar period and a start
 * date, and hands back those choices. The date is passed through
 * BarPerodOperations.AdjustTimeByPeriod in AdjustTime whenever the period selection or its enabled
 * state changes, when the picker loses focus and each time SelectedDateTime is read. In local-file
 * mode a storage path box is shown, and every valid path is scanned so that its subfolder names
 * become the symbol list. Callers build the window, call SetSymbols or set a path, then call
 * RunDiallog and read the properties when it returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Misc.Helpers;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using System.IO;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class DateRangeChooser : Window
    {
        #region publick properties & fields

        /// <summary>
        /// Backing value for DateTimeValue, and the picker is kept equal to it by the setter.
        /// </summary>
        private DateTime _dateTimeValue;
        private SymbolsDataStorage _symbolsDataStorage;

        public DateTime DateTimeValue
        {
            get { return _dateTimeValue; }
            set
            {
                // AdjustTime writes this property often, so the picker is only touched when the
                // value really changes.
                if (_dateTimeValue != value)
                {
                    _dateTimeValue = value;
                    dateTimePicker.Value = _dateTimeValue;
                }
            }
        }

        public DateTime SelectedDateTime
        {
            get
            {
                // Reading this property has a side effect: it rewrites DateTimeValue and the
                // picker with the adjusted time.
                AdjustTime();

                // Snaps to the bar period first, then stamps the kind. Server and the default only
                // relabel the same ticks as Local or Utc without shifting the clock; custom really
                // converts from local time into the configured zone.
                switch (Config.Instance.Trading.TradeTimeKind)
                {
                    case TradeTimeKind.Server:
                        return new DateTime(DateTimeValue.Ticks, DateTimeKind.Local);
                    case TradeTimeKind.custom:
                        return TimeZoneInfo.ConvertTime(DateTimeValue, TimeZoneInfo.Local,
                            Config.Instance.Trading.CustomTimeZoneInfo);
                    default:
                        return new DateTime(DateTimeValue.Ticks, DateTimeKind.Utc);
                }
            }
        }

        private List<SymbolItem> _symbolItems = new List<SymbolItem>();
        /// <summary>
        /// Only display_Click sets this to true, and RunDiallog clears it before showing the
        /// window.
        /// </summary>
        private bool DResult = false;
        /// <summary>
        /// Fixed at construction, and StoragePathChanged does nothing while it is false.
        /// </summary>
        private bool _isGetHistoryFromLocalFile;
        /// <summary>
        /// Set to Ntfs by each successful folder scan; otherwise it keeps its default value.
        /// </summary>
        private HistoryStorageType _localStorageType;
        #endregion

        #region constructor, loaded, init controls

        private DateRangeChooser()
        {
            InitializeComponent();
            
            // The UNDEF member is never offered, so combo indexes follow the enum order minus that
            // one name.
            foreach (string name in Enum.GetNames(typeof(BarPeriod)))
                if (name != BarPeriod.UNDEF.ToString())
                    period.Items.Add(new ComboBoxItem { Content = name });

            // Index 3 is the fourth enum name after UNDEF is skipped, in declaration order.
            period.SelectedIndex = 3;

            // This runs before any date is assigned, so it works on the default DateTime value.
            AdjustTime();
            dateTimePicker.LostFocus += DateTimePickerOnLostFocus;

            DataContext = this;
        }

        /// <summary>
        /// The storage is stored before the folder scan, because the scan calls SetSymbols and that
        /// looks up display names in the storage.
        /// </summary>
        public DateRangeChooser(DateTime fromDate, SymbolsDataStorage symbolsDataStorage, bool isGetHistoryFromLocalFile = false)
            : this()
        {
            _symbolsDataStorage = symbolsDataStorage;
            _isGetHistoryFromLocalFile = isGetHistoryFromLocalFile;
            Help.SetKeyword(this, "quotesHistory");
            if (_isGetHistoryFromLocalFile)
            {
                this.MinWidth = 400;
                grdStoragePath.Visibility = Visibility.Visible;
                // Scans whatever the path box holds now; an invalid path disables the controls and
                // empties the symbol list.
                StoragePathChanged();
            }

            // Assigned after the scan; this write alone does not snap the date, and the next
            // AdjustTime does.
            DateTimeValue = fromDate;
            DataContext = this;
        }

        /// <summary>
        /// Drops the storage and the list, so SelectSymbol becomes a no-op until SetSymbols builds
        /// a new list.
        /// </summary>
        public void Reset()
        {
            _symbolsDataStorage = null;

            if(_symbolItems != null)
            {
                _symbolItems.Clear();
                _symbolItems = null;
            }
        }

        private void DateTimePickerOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            AdjustTime();
        }

        #endregion

        #region public methods & properties

        public void SetSymbols(IEnumerable<string> symbols)
        {
            // Each name falls back to itself when the storage is null or has no entry. For
            // example, with no storage, ["b", "A"] is sorted case-insensitively as A, b.
            _symbolItems = symbols.Select(uniqueSymbolName =>
            {
                var symbol = _symbolsDataStorage?.Get(uniqueSymbolName, false);
                return new SymbolItem(uniqueSymbolName, symbol?.DisplayName ?? uniqueSymbolName);
            }).OrderBy(s => s.DisplayName.ToUpperInvariant()).ToList();

            symbolsCombo.Items.Clear();
            foreach (var item in _symbolItems)
                symbolsCombo.Items.Add(item);
            symbolsCombo.SelectedIndex = 0;
        }

        private void ClearSymbols()
        {
            _symbolItems?.Clear();
            symbolsCombo.Items.Clear();
        }

        public void SelectSymbol(string uniqueSymbolName)
        {
            // Matches on the unique name, not the display name, and an unknown name leaves the
            // current selection alone.
            var selected = _symbolItems?.FirstOrDefault(item => item.UniqueName == uniqueSymbolName);

            if (selected != null)
                symbolsCombo.SelectedItem = selected;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string UniqueSymbolName => (symbolsCombo.SelectedItem as SymbolItem)?.UniqueName;

        public bool DisplayAsBars
        {
            get
            {
                return barsOrTicksCombo.Text == "Bars";
            }
            set
            {
                // Changing IsEnabled raises period_IsEnabledChanged, which runs AdjustTime again.
                barsOrTicksCombo.SelectedItem = value ? "Bars" : "Ticks";
                period.IsEnabled = value;
            }
        }

        public string Period
        {
            get { return period.Text; }
            set
            {
                // Linear search by item text, and a name that matches no item leaves the selection
                // unchanged.
                for (int i = 0; i < period.Items.Count; i++)
                {
                    var item = period.Items.GetItemAt(i) as ComboBoxItem;
                    if (item != null && value == (string)item.Content)
                    {
                        period.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        #endregion

        #region event handler

        void display_Click(object sender, RoutedEventArgs e)
        {
            DResult = true;
            Close();
        }

        public bool? RunDiallog()
        {
            DResult = false;
            ShowDialog();
            return DResult;
        }
        
        private void barsOrTicksCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The period combo can still be null while the XAML is loading, because this selection
            // event may fire before it is created.
            if (period != null)
            {
                if (e.AddedItems != null && e.AddedItems[0] as string == "Bars")
                {
                    period.IsEnabled = true;
                }
                else
                {
                    period.IsEnabled = false;
                }
            }
        }

        private void period_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            AdjustTime();
        }

        /// <summary>
        /// Only acts in Bars mode when the selected period text parses as a BarPeriod; in Ticks
        /// mode the date is left untouched.
        /// </summary>
        private void AdjustTime()
        {
            var barPeriodItem = period.SelectedValue as ComboBoxItem;

            if (barsOrTicksCombo.SelectedValue.ToString() == "Bars" && barPeriodItem != null)
            {
                //lets adjust to period ofbar
                if (Enum.IsDefined(typeof(BarPeriod), barPeriodItem.Content.ToString()))
                {
                    BarPeriod barPeriod = (BarPeriod)Enum.Parse(typeof(BarPeriod), barPeriodItem.Content.ToString());
                    // Goes through the DateTimeValue setter, so the picker shows the adjusted
                    // value.
                    DateTimeValue = BarPerodOperations.AdjustTimeByPeriod(barPeriod, DateTimeValue);
                }
            }
        }

        private void period_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AdjustTime();
        }

        /// <summary>
        /// Write-only switch that enables the input grid and the display button, and on true with a
        /// valid folder rebuilds the symbol list from its subfolders.
        /// </summary>
        private bool SelectStaffEnabled
        {
            set
            {
                grid1.IsEnabled = display.IsEnabled = value;

                if (value && Config.IsCorrectStorageDir(txtStoragePath.Text))
                {
                    var dirsDb = Directory.GetDirectories(txtStoragePath.Text).ToList();

                    _localStorageType = HistoryStorageType.Ntfs;
                    var fileSymbols = new List<string>();

                    foreach (var d in dirsDb)
                    {
                        // Takes the last segment of the folder path, and entries with an empty
                        // name are skipped.
                        string fileName = Path.GetFileName(d);
                        if (String.IsNullOrEmpty(fileName))
                        {
                            continue;
                        }

                        var fileSymbol = fileName;
                        // Folder names hold escaped characters. For example, "EUR%2FUSD" becomes
                        // "EUR/USD" and "ABC%2523" becomes "ABC#".
                        fileSymbol = fileSymbol.Replace("%2F", "/");
                        fileSymbol = fileSymbol.Replace("%2523", "#");
                        fileSymbol = fileSymbol.Replace("%23", "#");
                        fileSymbols.Add(fileSymbol);
                    }
                    SetSymbols(fileSymbols);
                }
                else
                {
                    // A false value or an invalid folder empties both the list and the combo.
                    ClearSymbols();
                }
            }
        }

        public string LocalStoragePath
        {
            get { return txtStoragePath.Text; }
            set { txtStoragePath.Text = value; }
        }

        public HistoryStorageType LocalStorageType => _localStorageType;

        private void txtStoragePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            StoragePathChanged();
        }

        private void StoragePathChanged()
        {
            // Outside local-file mode, edits to the path box have no effect.
            if (!_isGetHistoryFromLocalFile)
                return;

            SelectStaffEnabled = Config.IsCorrectStorageDir(txtStoragePath.Text);
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();

            // The folder browser only starts at the current path when that folder exists.
            if (Directory.Exists(LocalStoragePath))
            {
                dlg.SelectedPath = LocalStoragePath;
            }

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writing the text raises txtStoragePath_TextChanged, which rescans the new
                // folder.
                txtStoragePath.Text = dlg.SelectedPath;
            }
        }
        #endregion
    }
}

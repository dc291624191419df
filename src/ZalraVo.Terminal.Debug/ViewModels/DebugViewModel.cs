/*
 * Shows logger entries in a debug grid and lets the user copy, clear and toggle its display
 * options. The constructor builds a writer tied to the UI dispatcher, optionally limits it to a
 * set of sources, and subscribes it to the shared logger at the given level. Items hands back the
 * writer's own collection, so the grid, the clear command and clipboard export all work on the
 * entries that writer holds. Grid layout flags live in a toolbox config view model built from the
 * shared debug settings.
 */
using DevExpress.Mvvm;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Logger.LogWriters;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Debug.ViewModels;

public class DebugViewModel : CollectionViewModelBase<LogItemsControlWriter.Item>, ZalraVo.Terminal.Core.Interfaces.IClipboardSupportable
{
    private readonly LogItemsControlWriter _logGuiWriter;
    private readonly DelegateCommand _changeAutoArrangeGridCommand,
            _changeGridLinesVisibilityCommand,
            _copySelectionToClipboardCommand;

    public DebugViewModel(LoggingLevel level, bool isSourceColumnVisible = true, int? includedSources = null)
    {
        _logGuiWriter = new LogItemsControlWriter(2048, Config.Instance.Trading.TradeTimeKind, "dd.MM.yyyy HH:mm:ss.fff", System.Windows.Application.Current.Dispatcher);
        // The source filter is set before subscribing, so it applies from the first entry the
        // writer receives.
        if (includedSources != null)
            _logGuiWriter.SetIncludedSources(includedSources.Value);
        LoggerClass.Instance.SubscribeLogEvent(level, _logGuiWriter);

        _changeAutoArrangeGridCommand = new DelegateCommand(OnChangeAutoArrangeGridCommand);
        _changeGridLinesVisibilityCommand = new DelegateCommand(OnChangeGridLinesVisibilityCommand);
        // Copy can run only while at least one row is selected, and clear only while the list has
        // entries.
        _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => this.SelectedItems.Count > 0);

        ClearCommand = new DelegateCommand(OnClearCommand, () => this.Items.Count > 0);

        _toolboxConfigInfo = new ToolboxDebugConfigViewModel(Config.Instance.ToolBox.Debug);

        this.IsSourceColumnVisible = isSourceColumnVisible;
    }

    private bool _isSourceColumnVisible;
    public bool IsSourceColumnVisible
    {
        get
        {
            return _isSourceColumnVisible;
        }
        set
        {
            _isSourceColumnVisible = value;
            base.RaisePropertyChanged("IsSourceColumnVisible");
        }
    }

    #region Overrides

    /// <summary>
    /// The writer's collection is returned directly rather than copied, so clearing it removes the
    /// entries the writer holds.
    /// </summary>
    public override Infragistics.Collections.ObservableCollectionExtended<LogItemsControlWriter.Item> Items
    {
        get
        {
            return _logGuiWriter.Items;
        }
    }

    #endregion

    #region Commands

    private readonly ToolboxDebugConfigViewModel _toolboxConfigInfo;

    public DelegateCommand ChangeAutoArrangeGridCommand { get { return this._changeAutoArrangeGridCommand; } }
    private void OnChangeAutoArrangeGridCommand()
    {
        try
        {
            // Any exception raised while flipping the setting is swallowed, leaving the flag
            // unchanged for the user.
            ToolboxConfigInfo.AutoArrange = !ToolboxConfigInfo.AutoArrange;
        }
        catch { }
    }

    public DelegateCommand ChangeGridLinesVisibilityCommand { get { return this._changeGridLinesVisibilityCommand; } }
    private void OnChangeGridLinesVisibilityCommand()
    {
        ToolboxConfigInfo.GridLines = !ToolboxConfigInfo.GridLines;
    }

    public DelegateCommand CopySelectionToClipboardCommand { get { return this._copySelectionToClipboardCommand; } }
    private void OnCopySelectionToClipboardCommand()
    {
        try
        {
            Clipboard.SetText(ToClipboardString());
        }
        catch { }
    }

    public DelegateCommand ClearCommand { get; }
    private void OnClearCommand()
    {
        try
        {
            this.Items.Clear();
        }
        catch { }
    }

    #endregion

    /// <summary>
    /// Builds one line per selected item with tab-separated time, severity, optional source and
    /// message. For example, two selected rows give "t1\tInfo\tsrc\tmsg1", a newline, then the
    /// second row. With nothing selected the result is empty.
    /// </summary>
    public string ToClipboardString()
    {
        var builder = new StringBuilder();
        if (this.SelectedItems.Count > 0)
        {
            foreach (var item in this.SelectedItems)
            {
                // A newline goes before every row except the first, so the text has no trailing
                // line break.
                if (builder.Length != 0)
                    builder.AppendLine();
                builder.AppendFormat("{0}", item.TimeStr);
                builder.AppendFormat("\t{0}", item.SeverityLevel);

                // The source column is copied only while it is shown, so the pasted text matches
                // the visible grid.
                if (IsSourceColumnVisible)
                    builder.AppendFormat("\t{0}", item.Source);

                builder.AppendFormat("\t{0}", item.Message);
            }
        }
        return builder.ToString();
    }

    public ToolboxDebugConfigViewModel ToolboxConfigInfo { get { return _toolboxConfigInfo; } }
}

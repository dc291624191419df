/*
 * Backs a dialog that shows one algo bot's status, state, journal and a formatted info text, found
 * by bot id on a given server model. The constructor only hooks server events; the bot itself is
 * looked up and hooked by InitBot, which runs when LoadedCommand fires or when the server reports
 * that bot as added. InitBot and DeinitBot are paired through _isInitialized, and OnDispose
 * unhooks the server events and calls DeinitBot. Bot and server events re-raise property-change
 * notifications so bindings recompute derived values such as CanStart and BotInfo. Closing is only
 * signalled through CloseEvent, leaving the actual closing to its subscribers.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Status;

public class AlgoBotStatusDialogViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
{
    private readonly IAlgoServerModel _serverModel;
    /// <summary>
    /// Stays null until InitBot finds the bot, so every getter that reads it must handle null.
    /// </summary>
    private IAlgoBot _bot;
    private string _botId;
    /// <summary>
    /// Guards InitBot and DeinitBot so each hooks or unhooks the bot's events at most once per
    /// cycle.
    /// </summary>
    private bool _isInitialized;

    /// <summary>
    /// Divider line placed before each group in BotInfo; {0} is the localized group name.
    /// </summary>
    private const string BotInfoGroupTitleFormat = "------------ {0} ------------";

    public event EventHandler CloseEvent;
    public event ChangeAlgoBotEventHandler ChangeBotEvent;

    public string Title => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoBotStatus"), _botId, _serverModel.Name);
    public string Status => _bot?.Status;

    /// <summary>
    /// With no bot loaded, IsRunning falls back to false and IsStopped to true, so CanStart can
    /// still be true if the access manager allows starting.
    /// </summary>
    public bool IsRunning => _bot?.Info?.State.IsBotRunning() ?? default;
    public bool IsStopped => _bot?.Info?.State.IsBotStopped() ?? true;

    /// <summary>
    /// Each of these depends on both bot state and server access, so each is re-raised by both the
    /// access-level handler and UpdateStateProperties.
    /// </summary>
    public bool CanStart => IsStopped && _serverModel.AccessManager.CanStartPlugin();
    public bool CanStop => IsRunning && _serverModel.AccessManager.CanStopPlugin();
    public bool CanStartStop => CanStart || CanStop;

    public bool CanBrowse => _serverModel.AccessManager.CanGetBotFolderInfo(AlgoPluginFolderId.AlgoData);

    /// <summary>
    /// The state enum's Description attribute is used as the localization key, not as display text.
    /// </summary>
    public string StateStr => _bot?.Info == null ? string.Empty : LocalizeDictionary.GetLocalizedString("Strings", EnumHelper.GetAttributeOfType<DescriptionAttribute>(_bot.Info.State).Description);
    /// <summary>
    /// With no bot info, State reports Faulted.
    /// </summary>
    public AlgoPluginState State => _bot?.Info?.State ?? AlgoPluginState.Faulted;
    public AlgoBotJournalViewModel Journal { get; private set; }
    public string BotInfo => GetBotInfo();

    public AlgoBotStatusDialogViewModel(IAlgoServerModel serverModel, string botId)
    {
        _botId = botId;
        _serverModel = serverModel;

        // These handlers are removed again in OnDispose.
        _serverModel.AccessLevelChanged += ServerModel_AccessLevelChanged;
        _serverModel.AlgoBotUpdated += ServerModel_AlgoBotUpdated;

        StartStopCommand = new DelegateCommand(OnStartStopCommand);
        CloseCommand = new DelegateCommand(OnCloseCommand);
        LoadedCommand = new DelegateCommand(OnLoadedCommand);
        EditSettingsCommand = new DelegateCommand(OnEditSettingsCommand);
    }

    /// <summary>
    /// Re-raises only the properties that read the access manager.
    /// </summary>
    private void ServerModel_AccessLevelChanged()
    {
        RaisePropertyChanged(nameof(CanStart));
        RaisePropertyChanged(nameof(CanStop));
        RaisePropertyChanged(nameof(CanStartStop));
        RaisePropertyChanged(nameof(CanBrowse));
    }

    private void ServerModel_AlgoBotUpdated(ItemsUpdatedEventArgs<IAlgoBot> e)
    {
        // A Remove closes the dialog only when its own bot is among the removed ones.
        if (e.Action == UpdateAction.Remove && e.OldItems?.Any(b => b.InstanceId == _botId) == true)
        {
            Close();
        }
        else if (e.Action == UpdateAction.Change)
        {
            if (e.OldItems?.Any(b => b.InstanceId == _botId) == true)
            {
                Close();
            }
        }
        else if (e.Action == UpdateAction.Add)
        {
            if (e.NewItems?.Any(b => b.InstanceId == _botId) == true)
            {
                InitBot();
            }
        }
    }

    private void Bot_StatusChanged(IAlgoBot bot)
    {
        RaisePropertyChanged(nameof(Status));
    }

    private void Bot_StateChanged(IAlgoBot bot)
    {
        UpdateStateProperties();
    }

    private void Bot_Updated(IAlgoBot bot)
    {
        UpdateStateProperties();
        RaisePropertyChanged(nameof(BotInfo));
    }

    /// <summary>
    /// Raises every property derived from the bot's state, including the access-dependent Can*
    /// flags.
    /// </summary>
    private void UpdateStateProperties()
    {
        RaisePropertyChanged(nameof(IsRunning));
        RaisePropertyChanged(nameof(IsStopped));
        RaisePropertyChanged(nameof(CanStart));
        RaisePropertyChanged(nameof(CanStop));
        RaisePropertyChanged(nameof(CanStartStop));
        RaisePropertyChanged(nameof(StateStr));
        RaisePropertyChanged(nameof(State));
    }

    private void InitBot()
    {
        if (!_isInitialized)
        {
            try
            {
                // If the bot is missing, returning here skips setting _isInitialized, so a later
                // Add or Loaded call can retry the lookup.
                if (!_serverModel.Bots.TryGetValue(_botId, out var bot))
                {
                    return;
                }

                _bot = bot;
                _bot.StateChanged += Bot_StateChanged;
                _bot.StatusChanged += Bot_StatusChanged;
                _bot.Updated += Bot_Updated;

                // Any journal from an earlier init cycle is disposed before a new one is created
                // for the current bot.
                Journal?.Dispose();
                Journal = new AlgoBotJournalViewModel(_bot);

                RaisePropertyChanged(nameof(Journal));

                // Event handlers are attached above, before these subscriptions start, so updates
                // that arrive afterwards reach them.
                _bot.SubscribeToStatusUpdates();
                _bot.SubscribeToLogUpdates();

                // Bindings read these properties while _bot was still null, so all of them are
                // raised again now.
                UpdateStateProperties();
                RaisePropertyChanged(nameof(Status));
                RaisePropertyChanged(nameof(BotInfo));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to init bot status dialog for '{0}': {1}", _botId, ex);
            }

            // Reached after either success or a logged exception, but not after the early return
            // for a missing bot.
            _isInitialized = true;
        }
    }

    /// <summary>
    /// Reverses InitBot; _bot itself stays set, so state and info properties keep reading the last
    /// bot afterwards.
    /// </summary>
    private void DeinitBot()
    {
        if (_isInitialized)
        {
            try
            {
                _bot.StateChanged -= Bot_StateChanged;
                _bot.StatusChanged -= Bot_StatusChanged;
                _bot.Updated -= Bot_Updated;

                Journal?.Dispose();

                _bot.UnsubscribeFromStatusUpdates();
                _bot.UnsubscribeFromLogUpdates();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to deinit bot status dialog for '{0}': {1}", _botId, ex);
            }

            _isInitialized = false;
        }
    }

    private void Close()
    {
        CloseEvent?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Builds a multi-line text in which each line is formatted with the localized name/value
    /// pattern. Line breaks are appended before each later entry, so the text has no trailing
    /// newline. It holds the server, the account, the instance id, then optional Permissions,
    /// Plugin info and Config groups, each present only when its source object is not null.
    /// </summary>
    private string GetBotInfo()
    {
        if (_bot?.Info == null)
        {
            return string.Empty;
        }

        var info = new System.Text.StringBuilder();

        info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "algoServer"), _serverModel.Name);
        info.AppendLine();

        // Shows the account's display name when the server knows the account; otherwise it falls
        // back to the raw account id.
        if (_serverModel.Accounts.TryGetValue(_bot.Info.AccountId, out var account))
        {
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "account"), account.DisplayName);
        }
        else
        {
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "account"), _bot.Info.AccountId);
        }
        info.AppendLine();

        info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "instanceId"), _bot.InstanceId);

        if (_bot.Info.Config?.Permissions != null)
        {
            info.AppendLine();
            info.AppendFormat(BotInfoGroupTitleFormat, LocalizeDictionary.GetLocalizedString("Strings", "permissions"));
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "allowTrading"), _bot.Info.Config.Permissions.TradeAllowed);
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "botIsolated"), _bot.Info.Config.Permissions.Isolated);
        }

        if (_bot.Info.Descriptor != null)
        {
            info.AppendLine();
            info.AppendFormat(BotInfoGroupTitleFormat, LocalizeDictionary.GetLocalizedString("Strings", "pluginInfo"));
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "name"), _bot.Info.Descriptor.DisplayName);
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "version"), _bot.Info.Descriptor.Version);
        }

        if (_bot.Info.Config != null)
        {
            var config = _bot.Info.Config;

            info.AppendLine();
            info.AppendFormat(BotInfoGroupTitleFormat, LocalizeDictionary.GetLocalizedString("Strings", "pluginConfig"));
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "packageId"), config.Key.PackageId);

            // The symbol line is skipped when no main symbol is set, while both timeframe lines
            // are always written.
            if (config.MainSymbol != null)
            {
                info.AppendLine();
                info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "symbol"), config.MainSymbol.Name);
            }
            
            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "timeframe"), config.Timeframe);

            info.AppendLine();
            info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), LocalizeDictionary.GetLocalizedString("Strings", "modelTimeframe"), config.ModelTimeframe);

            if (config.Properties != null)
            {
                // Keeps only AlgoParameterConfig entries, sorted by Id; the query is deferred, so
                // Any and the foreach each evaluate it. With no such entries, the Parameters
                // group, including its header, is left out.
                var parameters = config.Properties.Where(p => p is AlgoParameterConfig).Select(p => p as AlgoParameterConfig).OrderBy(p => p.Id);
                if (parameters.Any())
                {
                    info.AppendLine();
                    info.AppendFormat(BotInfoGroupTitleFormat, LocalizeDictionary.GetLocalizedString("Strings", "parametersTabTitle"));

                    foreach (var parameter in parameters)
                    {
                        info.AppendLine();
                        info.AppendFormat(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair"), parameter.Id, parameter.ValueObject);
                    }
                }
            }
        }

        return info.ToString();
    }

    /// <summary>
    /// Re-raises the properties that hold localized text so bindings fetch them again in the new
    /// language.
    /// </summary>
    public void UpdateLanguage()
    {
        RaisePropertyChanged(nameof(Title));
        RaisePropertyChanged(nameof(StateStr));
        RaisePropertyChanged(nameof(BotInfo));
    }

    #region Commands

    public DelegateCommand StartStopCommand { get; }
    public DelegateCommand CloseCommand { get; }
    public DelegateCommand LoadedCommand { get; }
    public DelegateCommand EditSettingsCommand { get; }

    /// <summary>
    /// Being async void, it catches and logs every failure here because no caller can observe it.
    /// Start is checked before stop, and when neither is allowed nothing happens. The server calls
    /// use _botId, not _bot.
    /// </summary>
    private async void OnStartStopCommand()
    {
        try
        {
            if (CanStart)
            {
                await _serverModel.StartBotAsync(_botId);
            }
            else if (CanStop)
            {
                await _serverModel.StopBotAsync(_botId);
            }
        }
        catch (Exception ex)
        {
            LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to start/stop bot '{0}': {1}", _botId, ex);
        }
    }

    private void OnCloseCommand()
    {
        Close();
    }

    private void OnLoadedCommand()
    {
        InitBot();
    }

    private void OnEditSettingsCommand()
    {
        // Reads _bot once, so the null check and the event use the same reference.
        var bot = _bot;
        if (bot != null)
        {
            try
            {
                ChangeBotEvent?.Invoke(_serverModel, bot);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to open bot settings for '{0}' for Algo Server '{1}': {2}", bot.InstanceId, _serverModel.Name, ex);
            }
        }
    }

    #endregion Commands

    /// <summary>
    /// Unhooks the server events added in the constructor, then releases the bot through DeinitBot;
    /// if the bot was never hooked, that call does nothing.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();

        _serverModel.AccessLevelChanged -= ServerModel_AccessLevelChanged;
        _serverModel.AlgoBotUpdated -= ServerModel_AlgoBotUpdated;

        DeinitBot();
    }
}

/*
 * Declares the shared store of user-interface settings and the change notifications around them:
 * language, lot display, stop levels, profit and loss mode, slippage, default volumes, per-symbol
 * profiles, themes, time zones, charts, alerts and similar options. Most settings come as an
 * Update method or a setter, plus Subscribe and Unsubscribe methods for a handler, often beside a
 * public event of the same handler type. Some options, such as proxy enabling and algo alerts,
 * have Subscribe and Unsubscribe methods but no declared event. A few members, such as
 * StockChartClosed, only report an action and have no subscription.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Miscellaneous;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IGuiControl
    {
        /// <summary>
        /// A plain EventHandler carries no language data, so handlers read Language or
        /// LanguageItems after the event.
        /// </summary>
        event EventHandler LanguageChanged;


        /// <summary>
        /// Keyed by string with LanguageItem values, and only a getter is declared.
        /// </summary>
        Dictionary<string, LanguageItem> LanguageItems { get; }
        string Language { get; set; }


        event EventHandler VolumeInLotsChanged;

        /// <summary>
        /// The mode can be read and set here and is also changed through ChangeLotQtyModeByUser
        /// below.
        /// </summary>
        bool IsVolumeInLots { get; set; }

        void SubscribeOnVolumeInLotsChanged(EventHandler handler);

        void UnsubscribeOnVolumeInLotsChanged(EventHandler handler);

        /// <summary>
        /// Takes the new lot mode as a bool, separately from the IsVolumeInLots setter.
        /// </summary>
        void ChangeLotQtyModeByUser(bool isVolumeInLots);



        event EventHandler StopLevelTypeChanged;

        StopLevelType StopLevelType { get; set; }

        void SubscribeOnStopLevelTypeChanged(EventHandler handler);

        void UnsubscribeOnStopLevelTypeChanged(EventHandler handler);



        event EventHandler ProfitLossDisplayModeChanged;

        void SubscribeOnProfitLossDisplayModeChanged(EventHandler handler);

        void UnsubscribeOnProfitLossDisplayModeChanged(EventHandler handler);

        /// <summary>
        /// Takes the new ProfitLossDisplayMode, but no getter for the current mode is declared
        /// here.
        /// </summary>
        void UpdateProfitLossDisplayMode(ProfitLossDisplayMode newMode);


        event EventHandler HistogramOptionsChanged;

        /// <summary>
        /// Histogram type and alignment are always passed together in one call.
        /// </summary>
        void UpdateHistogramOptions(HistogramTypes histogramType, HistogramAlignments histogramAlignment);

        void SubscribeOnHistogramOptionsChanged(EventHandler handler);

        void UnsubscribeOnHistogramOptionsChanged(EventHandler handler);

        //----------------------- for slippage

        event EventHandler SlippageTypeChanged;

        /// <summary>
        /// Carries SlippageControlProfileEventArgs, while SlippageTypeChanged above uses a plain
        /// EventHandler.
        /// </summary>
        event EventHandler<SlippageControlProfileEventArgs> SlippageControlProfileChanged;

        SlippageType SlippageType { get; set; }

        void SubscribeOnSlippageTypeChanged(EventHandler handler);

        void UnsubscribeOnSlippageTypeChanged(EventHandler handler);

        /// <summary>
        /// Sets the slippage profile for one Symbol, and the profile's own fields hold the market
        /// and stop values.
        /// </summary>
        void UpdateSlippageControlProfile(Symbol symbol, ISlippageControlProfile profile);

        void SubscribeOnSlippageControlProfileChanged(EventHandler<SlippageControlProfileEventArgs> handler);

        void UnsubscribeOnSlippageControlProfileChanged(EventHandler<SlippageControlProfileEventArgs> handler);



        //----------------------- for default volumes

        event EventHandler<DefaultVolumesEventArgs> DefaultVolumesChanged;

        /// <summary>
        /// The volume is given as a decimal quantity for one Symbol, and the change event carries
        /// DefaultVolumesEventArgs.
        /// </summary>
        void UpdateDefaultVolumes(Symbol symbol, decimal newVolumeInQty);

        void SubscribeOnDefaultVolumesChanged(EventHandler<DefaultVolumesEventArgs> handler);

        void UnsubscribeOnDefaultVolumesChanged(EventHandler<DefaultVolumesEventArgs> handler);




        /// <summary>
        /// Returns the ISymbolProfile for a Symbol, the same type that UpdateOctSettings and
        /// UpdateHeatMapSettings take.
        /// </summary>
        ISymbolProfile GetSymbolProfileBySymbolName(Symbol symbol);



        /// <summary>
        /// Declared apart from OctSettingsChanged below, and both events carry
        /// SymbolProfileEventArgs.
        /// </summary>
        event EventHandler<SymbolProfileEventArgs> OctSettingsChanging;

        /// <summary>
        /// isApplyToAll is false when the caller omits it.
        /// </summary>
        void UpdateOctSettings(ISymbolProfile symbolProfile, bool isApplyToAll = false);

        void SubscribeOnOctSettingsChanging(EventHandler<SymbolProfileEventArgs> handler);

        void UnsubscribeOnOctSettingsChanging(EventHandler<SymbolProfileEventArgs> handler);



        event EventHandler<SymbolProfileEventArgs> OctSettingsChanged;

        void SubscribeOnOctSettingsChanged(EventHandler<SymbolProfileEventArgs> handler);

        void UnsubscribeOnOctSettingsChanged(EventHandler<SymbolProfileEventArgs> handler);






        event EventHandler<SymbolProfileEventArgs> HeatMapSettingsChanged;

        /// <summary>
        /// As with the Oct settings, isApplyToAll is false when omitted.
        /// </summary>
        void UpdateHeatMapSettings(ISymbolProfile smbProfile, bool isApplyToAll = false);

        void SubscribeOnHeatMapSettingsChanged(EventHandler<SymbolProfileEventArgs> handler);

        void UnsubscribeOnHeatMapSettingsChanged(EventHandler<SymbolProfileEventArgs> handler);



        /// <summary>
        /// Has Subscribe and Unsubscribe methods with a plain EventHandler, but no declared event.
        /// </summary>
        void UpdateProxyEnabled(bool isProxyEnabled);

        void SubscribeOnProxyEnabledChanged(EventHandler handler);

        void UnsubscribeOnProxyEnabledChanged(EventHandler handler);



		event EventHandler TnSSettingsChanged;

        /// <summary>
        /// Three TnS options are updated in one call: the histogram mode, an int trade-count limit
        /// and the asset-2 volume flag.
        /// </summary>
        void UpdateTnSSettings(TnsHistogramMode tnsHistogramMode, int maxTradesCount, bool showAsset2Volume);

        void SubscribeOnTnSSettingsChanged(EventHandler handler);

        void UnsubscribeOnTnSSettingsChanged(EventHandler handler);


        event EventHandler AssetLogosChanged;
        /// <summary>
        /// Lets callers raise AssetLogosChanged directly, with no value passed, as
        /// RaiseCountryFlagsChanged does for flags.
        /// </summary>
        void RaiseAssetLogosChanged();

        void SubscribeOnAssetLogosChanged(EventHandler handler);
        void UnsubscribeOnAssetLogosChanged(EventHandler handler);

        /// <summary>
        /// The visibility flag has its own Subscribe and Unsubscribe pair, separate from the
        /// logos-changed event.
        /// </summary>
        bool ShowAssetIcons { get; set; }

        void SubscribeOnAssetLogosVisibilityChanged(EventHandler handler);
        void UnsubscribeOnAssetLogosVisibilityChanged(EventHandler handler);

        bool ShowStocksAsset2Icons { get; set; }

        void SubscribeOnStocksAsset2LogosVisibilityChanged(EventHandler handler);
        void UnsubscribeOnStocksAsset2LogosVisibilityChanged(EventHandler handler);

        event EventHandler CountryFlagsChanged;
        void RaiseCountryFlagsChanged();

        void SubscribeOnCountryFlagsChanged(EventHandler handler);
        void UnsubscribeOnCountryFlagsChanged(EventHandler handler);

        bool ShowCountryFlags { get; set; }

        void SubscribeOnCountryFlagsVisibilityChanged(EventHandler handler);
        void UnsubscribeOnCountryFlagsVisibilityChanged(EventHandler handler);

		event EventHandler FdsFilterChanged;

        /// <summary>
        /// Takes no arguments, and FdsFilterChanged uses a plain EventHandler.
        /// </summary>
        void FdsFilterUpdate();

        void SubscribeOnFdsFilterChanged(EventHandler handler);
        void UnsubscribeOnFdsFilterChanged(EventHandler handler);


		event EventHandler<SymbolNamesEventArgs> MarketWatchChanged;

        /// <summary>
        /// Takes the symbols as a List of strings, and MarketWatchChanged carries
        /// SymbolNamesEventArgs.
        /// </summary>
        void MarketWatchUpdate(List<string> symbols);

        void SubscribeOnMarketWatchChanged(EventHandler<SymbolNamesEventArgs> handler);

        void UnsubscribeOnMarketWatchChanged(EventHandler<SymbolNamesEventArgs> handler);



        event EventHandler ThemeChanging;

        /// <summary>
        /// Returns a bool, and ThemeChanging is the only related event declared.
        /// </summary>
        bool SetNewTheme(string themeName);

        void SubscribeOnThemeChanging(EventHandler handler);

        void UnsubscribeOnThemeChanging(EventHandler handler);



        event EventHandler CustomTimeZoneChanged;

        /// <summary>
        /// The time kind and the time zone's display name are passed together.
        /// </summary>
        void UpdateTradeTimeKind(TradeTimeKind tradeTimeKind, string timeZoneDisplayName);

        void SubscribeOnCustomTimeZoneChanged(EventHandler handler);

        void UnsubscribeOnCustomTimeZoneChanged(EventHandler handler);



        event EventHandler ClockItemsVisibilityChanged;

        /// <summary>
        /// Takes the list of cities to hide.
        /// </summary>
        void UpdateClockItemsVisibility(List<string> hiddenCities);

        void SubscribeOnClockItemsVisibilityChanged(EventHandler handler);

        void UnsubscribeOnClockItemsVisibilityChanged(EventHandler handler);



        event EventHandler OneClickTradingModeChanged;

        void UpdateOneClickTradingMode(OneClickTradingModes mode);

        void SubscribeOnOneClickTradingModeChanged(EventHandler handler);

        void UnsubscribeOnOneClickTradingModeChanged(EventHandler handler);


        event EventHandler<EnabledEventArgs> BasicModeChanged;

        /// <summary>
        /// Returns a bool, unlike most Update methods here, which return void.
        /// </summary>
        bool BasicModeUpdate(bool isBasicMode);

        void SubscribeOnBasicModeChanged(EventHandler<EnabledEventArgs> handler);

        void UnsubscribeOnBasicModeChanged(EventHandler<EnabledEventArgs> handler);



        /// <summary>
        /// No event or subscription is declared for this mode.
        /// </summary>
        void UpdateSymbolDisplayNameMode(SymbolDisplayNameMode mode);



        event EventHandler<EnabledEventArgs> ShowMyLimitOrdersInL2Changed;

        void UpdateShowMyLimitOrdersInL2(bool isShowMyLimitOrdersInL2);

        void SubscribeOnShowMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler);

        void UnsubscribeOnShowMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler);



        event EventHandler<EnabledEventArgs> ShowVolumesOfMyLimitOrdersInL2Changed;

        void UpdateShowVolumesOfMyLimitOrdersInL2(bool isShowVolumesOfMyLimitOrdersInL2);

        void SubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler);

        void UnsubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler);



        event EventHandler LocalAlertNotificationEnablingChanged;

        void UpdateLocalAlertNotificationEnabling();

        void SubscribeOnLocalAlertNotificationEnablingChanged(EventHandler handler);

        void UnsubscribeOnLocalAlertNotificationEnablingChanged(EventHandler handler);



        /// <summary>
        /// Its handlers use EnabledEventArgs, but no matching event member is declared.
        /// </summary>
        void UpdateAlgoAlertsState(bool isAlgoAlertsEnabled);

        void SubscribeOnAlgoAlertsStateChanged(EventHandler<EnabledEventArgs> handler);

        void UnsubscribeOnAlgoAlertsStateChanged(EventHandler<EnabledEventArgs> handler);



        void UpdateAlgoAlertsNotifications();

        void SubscribeOnAlgoAlertsNotificationsChanged(EventHandler handler);

        void UnsubscribeOnAlgoAlertsNotificationsChanged(EventHandler handler);



        /// <summary>
        /// Reports a closed chart by name, and no subscription is declared for it.
        /// </summary>
        void StockChartClosed(string chartName);



        void ChartIndicatorClosed(string indicatorId);



        event EventHandler ChartPeriodChangedEvent;

        /// <summary>
        /// Takes the chart name and title, while ChartPeriodChangedEvent is declared with a plain
        /// EventHandler.
        /// </summary>
        void ChartPeriodChanged(string chartName, string chartTitle);

        void SubscribeOnChartPeriodChanged(EventHandler handler);

        void UnsubscribeOnChartPeriodChanged(EventHandler handler);



        /// <summary>
        /// Maps old indicator GUID strings to new ones for one chart.
        /// </summary>
        void UpdateChartIndicatorGuids(string chartName, IReadOnlyDictionary<string, string> oldToNewGuidMapping);



        void IndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e);



        /// <summary>
        /// Takes a profile name and the list of AlertIndicatorChartItem entries.
        /// </summary>
        void RemoveObsoleteIndicatorAlertsByProfileName(string profileName, List<AlertIndicatorChartItem> indicatorCharts);
        


        event EventHandler<Level2DepthEventArgs> Level2DepthChanged;

        /// <summary>
        /// The depth is an int, and Level2DepthChanged carries Level2DepthEventArgs.
        /// </summary>
        void Level2DepthUpdate(int depth);

        void SubscribeOnLevel2DepthChanged(EventHandler<Level2DepthEventArgs> handler);

        void UnsubscribeOnLevel2DepthChanged(EventHandler<Level2DepthEventArgs> handler);



        /// <summary>
        /// Only the user-triggered change is declared, with no related event here.
        /// </summary>
        void ChangeLogSeverityLevelByUser(LoggingLevel loggingLevel);



        /// <summary>
        /// Its handlers use a plain EventHandler, and no event member is declared.
        /// </summary>
        void ChangeHeatMapColoringMode(HeatMapColoringMode coloringMode);

        void SubscribeOnHeatMapColoringModeChanged(EventHandler handler);

        void UnsubscribeOnHeatMapColoringModeChanged(EventHandler handler);



        /// <summary>
        /// The status is looked up by a server address string, and the update subscription uses a
        /// plain EventHandler.
        /// </summary>
        DemoServerFundingStatus GetDemoServerFundingStatus(string serverAddress);

        void SubscribeOnDemoServerFundingStatusUpdated(EventHandler handler);

        void UnsubscribeOnDemoServerFundingStatusUpdated(EventHandler handler);
    }
}

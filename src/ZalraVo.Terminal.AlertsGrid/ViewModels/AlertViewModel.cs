/*
 * Wraps an Alert model for display in the alerts grid, turning its type, object, condition,
 * counters, timeout, expiration and actions into localized text via LocalizeDictionary. Apart from
 * QuotesSymbol and CurrentProfileName, every display property is recomputed from Model on each
 * read, so the view sees changes only when RaisePropertyChanged is called. OnModelChanged
 * refreshes everything through UpdateAllFields, while UpdateOrderVolume and
 * UpdateChartIndicatorAlertTitle refresh AlertObject alone. QuotesSymbol, when set, supplies
 * symbol-specific price formatting, and CurrentProfileName drives IsVisibleInCurrentProfile.
 * ToClipboardString lays the same values out as fixed-width columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.AlertsGrid.ViewModels
{
    public class AlertViewModel : ViewModelBase<Alert>
    {
        /// <summary>
        /// Changed only through the CurrentProfileName setter, which is what notifies
        /// IsVisibleInCurrentProfile.
        /// </summary>
        private string _currentProfileName;

        public AlertViewModel(Alert model) : base(model)
        {
        }

        /// <summary>
        /// Use in case if alert symbol is attached to quote symbol.
        /// </summary>
        public Symbol QuotesSymbol { get; set; }

        /// <summary>
        /// An activation finish time outranks the enabled flag: an enabled alert with a finish time
        /// gives 2, an enabled one without it gives 1, and a disabled one without it gives 0.
        /// </summary>
        public int ImageNum => Model.ActivationFinishTime != null
                                    ? 2
                                    : Model.Enable
                                        ? 1
                                        : 0;

        /// <summary>
        /// Uses the same precedence as ImageNum, so the icon number and its text always describe
        /// the same state.
        /// </summary>
        public string ImageId => Model.ActivationFinishTime != null
                                    ? LocalizeDictionary.GetLocalizedString("Strings", "alertActivated", null)
                                    : Model.Enable
                                        ? LocalizeDictionary.GetLocalizedString("Strings", "alertEnabled", null)
                                        : LocalizeDictionary.GetLocalizedString("Strings", "alertDisabled", null);

        public string IsLocalAlertStr => Model.IsLocalAlert
            ? LocalizeDictionary.GetLocalizedString("Strings", "Local", null)
            : LocalizeDictionary.GetLocalizedString("Strings", "Server", null);

        public string AlertTypeStr
        {
            get
            {
                // This flag is checked before AlertType, so it decides the label whatever
                // AlertType holds.
                if (Model.IsTimeCondition)
                    return LocalizeDictionary.GetLocalizedString("Strings", "AlertType_TimeCondition", null);

                if (Model.AlertType == AlertType.PriceChange && Model.PriceChangeType == PriceChangeType.Spread)
                    return LocalizeDictionary.GetLocalizedString("Strings", "spreadChange", null);

                // The enum value's Description attribute serves as the resource key rather than as
                // display text.
                return LocalizeDictionary.GetLocalizedString("Strings", Model.AlertType.GetAttributeOfType<DescriptionAttribute>().Description, null);
            }
        }

        public string AlertObject
        {
            get
            {
                // These alert types have no single symbol or order to show, so the column stays
                // empty.
                if (Model.AlertType == AlertType.TimeCondition || Model.AlertType == AlertType.AccountState ||
                    Model.AlertType == AlertType.SymbolsChange ||
                    Model.AlertType == AlertType.AccountChange || Model.AlertType == AlertType.EconomicCalendarCondition)
                    return string.Empty;
                if (Model.AlertType == AlertType.OrderStatus)
                    return Model.AlertOrderToLocalizedString(Config.Instance.Trading.IsVolumeInLots);
                // Each event is formatted with the configured trade time kind and the results are
                // joined with ", ". An empty event list gives an empty string.
                if (Model.AlertType == AlertType.EconomicCalendarEvent)
                    return string.Join(", ", Model.EconomicCalendarEvents.Select(item => item.GetDesctiptionString(Config.Instance.Trading.TradeTimeKind)));
                // When the indicator details are null, this falls through to the symbol name
                // below.
                if (Model.AlertType == AlertType.ChartIndicatorChange && Model.AlertChartIndicatorChange != null)
                    return Model.AlertChartIndicatorChange.ChartTitle;

                // The attached quote symbol's display name wins, and the model's own symbol name
                // is the fallback.
                return QuotesSymbol?.DisplayName ?? Model.DisplaySymbolName;
            }
        }

        public string Condition
        {
            get
            {
                switch (Model.AlertType)
                {
                    case AlertType.OrderStatus:
                        return LocalizeDictionary.GetLocalizedString("Strings", Model.OrderCondition.GetAttributeOfType<DescriptionAttribute>().Description, null);
                    case AlertType.TimeCondition:
                        return string.Format("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_TimeEquals", null), Model.ConditionValueStr);
                    case AlertType.AccountState:
                        {
                            // P2 shows the level as a percentage with two decimals, so a
                            // MarginLevel of 0.5 reads as roughly 50.00%.
                            if (Model.AccountStateCondition == AccountStateCondition.MarginLevel)
                                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLessThanOrEqual", null),
                                    LocalizeDictionary.GetLocalizedString("Strings", "marginLevel", null), Model.MarginLevel.ToString("P2"));
                            if (Model.AccountStateCondition == AccountStateCondition.Equity)
                            {
                                // Without a deposit currency precision, the equity is printed with
                                // invariant culture at full precision. Otherwise the format comes
                                // from that precision.
                                var equityStr = Model.DepoCurrencyPrecision == null
                                    ? Model.EquityLevel.ToString(CultureInfo.InvariantCulture)
                                    : Model.EquityLevel.ToString(Currency.GetFormatByPrecision(Model.DepoCurrencyPrecision.Value));
                                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLessThanOrEqual", null),
                                    LocalizeDictionary.GetLocalizedString("Strings", "equity", null), equityStr);
                            }
                            // Any other account-state condition is shown by its Description
                            // resource key alone, with no threshold value.
                            return LocalizeDictionary.GetLocalizedString("Strings", Model.AccountStateCondition.GetAttributeOfType<DescriptionAttribute>().Description, null);
                        }
                    case AlertType.EconomicCalendarCondition:
                        return Model.GetEconomicCalendarConditionsString();
                    case AlertType.Quotes:
                        {
                            string priceStr;
                            // Spread conditions use the fixed spread format, because a spread is
                            // not a price in the symbol's digits. Price conditions use the
                            // symbol's format when one is attached, and otherwise the model's
                            // stored condition string.
                            if (Model.Condition == AlertConditions.SpreadEqualsOrHigherThan ||
                                Model.Condition == AlertConditions.SpreadHigherThan ||
                                Model.Condition == AlertConditions.SpreadEqualsOrLowerThan ||
                                Model.Condition == AlertConditions.SpreadLowerThan)
                                priceStr = Model.ConditionPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture);
                            else
                                priceStr = QuotesSymbol != null ? QuotesSymbol.PriceToFormatString(Model.ConditionPrice) : Model.ConditionValueStr;

                            // The condition is mapped through ToSelect, and that result's name is
                            // the resource key for the comparison word.
                            return string.Format("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", Model.Condition.ToSelect().ToString(), null), priceStr);
                        }
                    case AlertType.PriceChange:
                        // The format of the bounds depends on both QuotesSymbol and
                        // PriceChangeType. Spread-type bounds use the spread format and other
                        // types use the symbol's price format. With no symbol attached, both
                        // bounds are printed raw in invariant culture whatever the type.
                        string min, max;
                        if (QuotesSymbol != null)
                        {
                            if (Model.PriceChangeType == PriceChangeType.Spread)
                            {
                                min = Model.PriceChangeMinPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture);
                                max = Model.PriceChangeMaxPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                min = QuotesSymbol.PriceToFormatString(Model.PriceChangeMinPrice);
                                max = QuotesSymbol.PriceToFormatString(Model.PriceChangeMaxPrice);
                            }
                        }
                        else
                        {
                            min = Model.PriceChangeMinPrice.ToString(CultureInfo.InvariantCulture);
                            max = Model.PriceChangeMaxPrice.ToString(CultureInfo.InvariantCulture);
                        }

                        // PriceChangeType goes into the template as its enum name, without
                        // localization.
                        return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "priceIsOutOfRange", null),
                            Model.PriceChangeType.ToString(), min, max);
                    case AlertType.SymbolsChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", Model.AlertSymbolsChange.GetAttributeOfType<DescriptionAttribute>().Description, null);
                    case AlertType.AccountChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", Model.AlertAccountChange.GetAttributeOfType<DescriptionAttribute>().Description, null);
                    case AlertType.ChartIndicatorChange:
                    {
                        // Missing indicator details leave the switch and return an empty string.
                        if (Model.AlertChartIndicatorChange != null)
                        {
                            var conditionPrice = QuotesSymbol != null ? QuotesSymbol.PriceToFormatString(Model.ConditionPrice) : Model.ConditionValueStr;
                            return $"{Model.AlertChartIndicatorChange.IndicatorName}: {Model.AlertChartIndicatorChange.LineName} {Model.Condition.ToIndicatorConditionStr()} {conditionPrice}";
                        }
                        break;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Counter and Limit are null for alerts without a timeout, which leaves those grid cells
        /// blank.
        /// </summary>
        public int? Counter => Model.IsAlertWithTimeout ? Model.Counter : (int?)null;

        public int? Limit => Model.IsAlertWithTimeout ? Model.MaximumIteration : (int?)null;

        public string Timeout
        {
            get
            {
                if (!Model.IsAlertWithTimeout)
                    return string.Empty;

                // The stored number of seconds is cast straight to AlertTimeouts, so the label is
                // found by the enum member whose value equals that seconds count.
                var time = (AlertTimeouts)Model.TimeoutInSec;
                return LocalizeDictionary.GetLocalizedString("Strings", time.GetAttributeOfType<DescriptionAttribute>().Description, null);
            }
        }

        public DateTime? Expiration => Model.Expiration;

        /// <summary>
        /// A null expiration shows as an empty string rather than a default date.
        /// </summary>
        public string ExpirationAsString => Expiration == null
                                      ? string.Empty
                                      : Expiration.Value.ToString(TimeCommon.DateTimeOutputFormat2);

        public string Actions => Model.GetActionsStr(false);

        public string Sources
        {
            get
            {
                // An action adds an entry only when it is enabled and its source is non-empty.
                // Entries are joined with ", ", and the result is empty when none qualify.
                var _sources = new List<string>();

                if (Model.IsSoundAction && !string.IsNullOrEmpty(Model.SoundSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "sound_alert", null)} {Model.SoundSource}");

                if (Model.IsFileAction && !string.IsNullOrEmpty(Model.FileSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "file_alert", null)} {Model.FileSource}");

                if (Model.IsNotificationAction && !string.IsNullOrEmpty(Model.NotificationSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "notification_alert", null)} {Model.NotificationSource}");

                if (Model.IsPushNotificationAction && !string.IsNullOrEmpty(Model.PushNotificationSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "pushNotification_alert", null)} {Model.PushNotificationSource}");

                if (Model.IsTelegramNotificationAction && !string.IsNullOrEmpty(Model.TelegramNotificationSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "telegramNotification_alert", null)} {Model.TelegramNotificationSource}");

                if (Model.IsMailNotificationAction && !string.IsNullOrEmpty(Model.MailNotificationSource))
                    _sources.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "mailNotification_alert", null)} {Model.MailNotificationSource}");

                return string.Join(", ", _sources);
            }
        }

        public string CurrentProfileName
        {
            get => _currentProfileName;
            set
            {
                // Setting the same name again raises nothing. A change raises only
                // IsVisibleInCurrentProfile, not CurrentProfileName itself.
                if (_currentProfileName != value)
                {
                    _currentProfileName = value;
                    RaisePropertyChanged(nameof(IsVisibleInCurrentProfile));
                }
            }
        }

        /// <summary>
        /// An alert with no profile name is visible in every profile. One with profile "A" is
        /// visible only while CurrentProfileName is exactly "A", since == compares
        /// case-sensitively.
        /// </summary>
        public bool IsVisibleInCurrentProfile => string.IsNullOrEmpty(Model.ProfileName) || Model.ProfileName == CurrentProfileName;

        public override void OnModelChanged(Alert oldValue, Alert newValue)
        {
            // Replacing the model can change every displayed value, so all of them are refreshed.
            UpdateAllFields();
        }

        /// <summary>
        /// This does not notify QuotesSymbol, CurrentProfileName or IsVisibleInCurrentProfile.
        /// Because QuotesSymbol's setter raises nothing, callers that attach a symbol must call
        /// this to reformat AlertObject and Condition.
        /// </summary>
        public void UpdateAllFields()
        {
            RaisePropertyChanged(nameof(ImageNum));
            RaisePropertyChanged(nameof(ImageId));
            RaisePropertyChanged(nameof(IsLocalAlertStr));
            RaisePropertyChanged(nameof(AlertTypeStr));
            RaisePropertyChanged(nameof(AlertObject));
            RaisePropertyChanged(nameof(Condition));
            RaisePropertyChanged(nameof(Counter));
            RaisePropertyChanged(nameof(Limit));
            RaisePropertyChanged(nameof(Timeout));
            RaisePropertyChanged(nameof(Expiration));
            RaisePropertyChanged(nameof(ExpirationAsString));
            RaisePropertyChanged(nameof(Actions));
            RaisePropertyChanged(nameof(Sources));
        }

        public void UpdateOrderVolume()
        {
            // Only order-status alerts build AlertObject from the volume-in-lots setting, so no
            // other type needs refreshing.
            if (Model.AlertType == AlertType.OrderStatus)
                RaisePropertyChanged(nameof(AlertObject));
        }

        public void UpdateChartIndicatorAlertTitle()
        {
            // Only chart-indicator alerts take AlertObject from the chart title.
            if (Model.AlertType == AlertType.ChartIndicatorChange)
                RaisePropertyChanged(nameof(AlertObject));
        }

        public string ToClipboardString()
        {
            // Each column is left-aligned and padded to a fixed width, but longer values are not
            // truncated and push later columns right. Null Counter or Limit values become blank
            // padding. IsLocalAlertStr is left out, and no separator or newline is added.
            var result = new StringBuilder();
            result.AppendFormat("{0,-25}", ImageId);
            result.AppendFormat("{0,-25}", AlertTypeStr);
            result.AppendFormat("{0,-50}", AlertObject);
            result.AppendFormat("{0,-25}", Condition);
            result.AppendFormat("{0,-20}", Counter);
            result.AppendFormat("{0,-30}", Limit);
            result.AppendFormat("{0,-20}", Timeout);
            result.AppendFormat("{0,-25}", ExpirationAsString);
            result.AppendFormat("{0,-35}", Actions);
            result.AppendFormat("{0,-50}", Sources);

            return result.ToString();
        }
    }
}

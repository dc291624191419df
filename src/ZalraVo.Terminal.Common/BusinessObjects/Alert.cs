/*
 * Models one user-configured trading alert. Its persisted settings are data-contract members,
 * while Counter, ActivationFinishTime, TriggeredAlertInfo, IsTestAlert and DepoCurrencyPrecision
 * live only in memory. Callers pass in market ticks, clock times, execution reports, account
 * figures, server notifications and economic-calendar items through the matching check methods,
 * and most of these first require Enable. Several also require that no timeout from Activate is
 * pending; Activate blocks re-triggering for TimeoutInSec seconds and disabling clears the block.
 * InitDefault (run by the constructor) and Init reset settings, Clone, CloneToServiceAlert and
 * InitFrom copy them, and IsEqualForImport compares settings while ignoring identity. The string
 * builders assemble localized text from LocalizeDictionary keys, often using enum Description
 * attributes as the keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Can be serialized, see <see cref="CloneToServiceAlert"/>
    /// while AlertSaver.Save
    /// </summary>
    [DataContract(Name = "Alert", Namespace = "ZalraVo.Terminal")]
    public class Alert : ICloneable
    {
        /// <summary>
        /// Each extension list is a single comma-separated string whose entries start with a dot.
        /// Because these fields are static and not readonly, a change made anywhere applies to
        /// every alert.
        /// </summary>
        public static string DefaultSoundExt = ".wav,.mp3,.wmi";
        public static string DefaultExecuteExt = ".exe,.vbs,.bat";

        /// <summary>
        /// Keeps three decimal places because decimal preserves scale: 0.000m formats as "0.000" by
        /// default, while 0m would give "0". InitDefault assigns it to ConditionPrice, and as a
        /// mutable static it affects every later InitDefault call.
        /// </summary>
        public static decimal DefaultConditionPrice = 0.000m;
        /// <summary>
        /// The MarginLevel and EquityLevel getters return these constants and store them when their
        /// nullable fields are unset. That happens after InitDefaultAlertAccountState, or on a
        /// deserialized alert whose payload lacks those members.
        /// </summary>
        public const decimal DefaultMarginLevel = 1.0m;
        public const decimal DefaultEquityLevel = 10000.0m;

        /// <summary>
        /// The verbatim literal holds two characters, a backslash and the letter n. Stored mail
        /// text uses it in place of real line breaks. EmailSubject, EmailBody and the two Replace
        /// helpers all split or substitute on it, so changing it changes how texts already stored
        /// are read.
        /// </summary>
        public static string MailSourceSplitter = @"\n";

        #region Fields

        /// <summary>
        /// Used in IsLocalAlert
        /// </summary>
        [DataMember(Name = "IsLocalAlert")]
        private bool? _isLocalAlert;
        /// <summary>
        /// Unset on deserialization means local; the first read stores true.
        /// </summary>
        public bool IsLocalAlert
        {
            // Data-contract deserialization does not run the constructor. An alert read from a
            // payload without this member therefore arrives with a null field. The getter treats
            // that as local and writes true, so later reads and serialization see an explicit
            // value.
            get
            {
                if (!_isLocalAlert.HasValue)
                    _isLocalAlert = true;
                return _isLocalAlert.Value;
            }
            set
            {
                _isLocalAlert = value;
            }
        }


        // Serializable
        [DataMember(Name = "AlertGuid")]
        private string _alertGuid;
        /// <summary>
        /// Unique id, can be changed on updating alert.
        /// </summary>
        public string AlertGuid
        {
            // InitDefault and Init assign a fresh Guid string. Clone and InitFrom copy it
            // unchanged, so a clone or a service copy carries the same id as its source.
            // IsEqualForImport does not compare it.
            get
            {
                return _alertGuid;
            }
            set
            {
                _alertGuid = value;
            }
        }

        /// <summary>
        /// Alert works only if this property is true
        /// </summary>
        [DataMember(Name = "Enable")]
        private bool _enable;
        /// <summary>
        /// _enable is serialized but ActivationFinishTime is not. An alert that was inside its
        /// timeout when saved therefore comes back enabled with no pending block.
        /// </summary>
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
                // Disabling also clears the activation timeout, so re-enabling starts without a
                // pending block.
                if (value == false)
                {
                    ActivationFinishTime = null;
                }
            }
        }

        /// <summary>
        /// True while enabled and outside the timeout set by Activate.
        /// </summary>
        public bool IsEnableAndNotActivated => Enable && !ActivationFinishTime.HasValue;

        // Serializable
        [DataMember(Name = "AlertAction")]
        private AlertActions _alertAction;
        /// <summary>
        /// Actions, which will be taken, if alert condition achieved. 
        /// </summary>
        public AlertActions AlertActions
        {
            // Treated as a bit set. Each Is...Action property masks one flag, GetActionsStr lists
            // every set flag, and non-local alerts hold None.
            get
            {
                return _alertAction;
            }
            set
            {
                _alertAction = value;
            }
        }

        /// <summary>
        /// A flag is reported when all its bits are set. For example, with AlertActions equal to
        /// Sound combined with File, both IsSoundAction and IsFileAction are true and the other
        /// four checks are false.
        /// </summary>
        public bool IsSoundAction
        {
            get { return (AlertActions & AlertActions.Sound) == AlertActions.Sound; }
        }
        public bool IsFileAction
        {
            get { return (AlertActions & AlertActions.File) == AlertActions.File; }
        }
        public bool IsNotificationAction
        {
            get { return (AlertActions & AlertActions.Notification) == AlertActions.Notification; }
        }

        public bool IsPushNotificationAction
        {
            get { return (AlertActions & AlertActions.PushNotification) == AlertActions.PushNotification; }
        }

        public bool IsTelegramNotificationAction
        {
            get { return (AlertActions & AlertActions.TelegramNotification) == AlertActions.TelegramNotification; }
        }

        public bool IsMailNotificationAction
        {
            get { return (AlertActions & AlertActions.MailNotification) == AlertActions.MailNotification; }
        }
        /// <summary>
        /// Symbol that has to be monitored. See <see cref="Symbol.UniqueName"/>.
        /// For <see cref="AlertType.OrderStatus"/> type can be string.empty.
        /// </summary>
        [DataMember(Name = "SymbolName")]
        private string _symbolName;
        /// <summary>
        /// This name, not the display name, is matched against tick.Symbol in
        /// IsPriceConditionAchieved and compared in IsEqualForImport. InitDefault sets it to an
        /// empty string, which only matches a tick whose symbol is also empty.
        /// </summary>
        public string UniqueSymbolName
        {
            get
            {
                return _symbolName;
            }
            set 
            {
                _symbolName = value;
            }
        }
        /// <summary>
        /// Symbol that is displayed to user. See <see cref="Symbol.DisplayName"/>.
        /// For <see cref="AlertType.OrderStatus"/> type can be string.empty.
        /// </summary>
        [DataMember(Name = "DisplaySymbolName")]
        private string _displaySymbolName;
        /// <summary>
        /// IsEqualForImport compares this property rather than the field. An alert with no display
        /// name and unique name "X" therefore equals one whose display name is explicitly "X".
        /// </summary>
        public string DisplaySymbolName
        {
            get
            {
                // An empty display name falls back to the unique name.
                if (!string.IsNullOrEmpty(_displaySymbolName))
                    return _displaySymbolName;

                return _symbolName;
            }
            set
            {
                _displaySymbolName = value;
            }
        }


        [DataMember(Name = "Source")]
        private string _source;
        /// <summary>
        /// Shared fallback for all six per-action sources: each of their getters returns this value
        /// while its own field is null. Neither InitDefault nor Init assigns it, so it keeps
        /// whatever value it had.
        /// </summary>
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        [DataMember(Name = "SoundSource")]
        private string _soundSource;
        public string SoundSource
        {
            get
            {
                // Each action source falls back to the shared Source when its own value is null;
                // an empty string does not fall back.
                return _soundSource ?? _source;
            }
            set
            {
                _soundSource = value;
            }
        }

        [DataMember(Name = "FileSource")]
        private string _fileSource;
        public string FileSource
        {
            get
            {
                return _fileSource ?? _source;
            }
            set
            {
                _fileSource = value;
            }
        }

        [DataMember(Name = "NotificationSource")]
        private string _notificationSource;
        public string NotificationSource
        {
            get
            {
                return _notificationSource ?? _source;
            }
            set
            {
                _notificationSource = value;
            }
        }

        [DataMember(Name = "PushNotificationSource")]
        private string _pushNotificationSource;
        public string PushNotificationSource
        {
            get
            {
                return _pushNotificationSource ?? _source;
            }
            set
            {
                _pushNotificationSource = value;
            }
        }

        [DataMember(Name = "TelegramNotificationSource")]
        private string _telegramNotificationSource;
        public string TelegramNotificationSource
        {
            get
            {
                return _telegramNotificationSource ?? _source;
            }
            set
            {
                _telegramNotificationSource = value;
            }
        }

        [DataMember(Name = "MailNotificationSource")]
        private string _mailNotificationSource;
        public string MailNotificationSource
        {
            get
            {
                return _mailNotificationSource ?? _source;
            }
            set
            {
                _mailNotificationSource = value;
            }
        }

        /// <summary>
        /// Requires MailNotificationSource to resolve to a non-null string, because Split is called
        /// on it directly. Example: a stored text of "Price alert", marker, "Bid fell", marker,
        /// "Check it" splits into three parts, so the subject is "Price alert". The text "Bid fell"
        /// with no marker gives an empty subject.
        /// </summary>
        public string EmailSubject
        {
            get
            {
                string res = string.Empty;
                // The subject is the part before the first literal "\n" (backslash and n, not a
                // line feed); with no separator there is no subject.
                string[] split = MailNotificationSource.Split(new string[] { MailSourceSplitter }, StringSplitOptions.None);
                if (split.Length < 2)
                    res = string.Empty;
                else
                    res = split[0];
                return res;
            }
        }

        /// <summary>
        /// Example: "Subject", marker, "Line one", marker, "Line two" yields a body of "Line one",
        /// marker, "Line two". Later markers survive, so ReplaceLineFeedSymbolWithNewLine can still
        /// turn them into line breaks. Like EmailSubject, this calls Split on the resolved mail
        /// source without a null check.
        /// </summary>
        public string EmailBody
        {
            get
            {
                // Without a separator the whole text is the body; otherwise everything after the
                // first separator, rejoined with the separator.
                var split = MailNotificationSource.Split(new string[] { MailSourceSplitter }, StringSplitOptions.None).ToList();
                if (split.Count < 2)
                    return MailNotificationSource;

                // Only the first element is dropped, and empty parts are kept because the split
                // uses StringSplitOptions.None. A text ending with the marker, such as "S",
                // marker, "Body", marker, gives a body of "Body" followed by the marker.
                split.RemoveAt(0);
                return string.Join(MailSourceSplitter, split);
            }
        }

        /// <summary>
        /// Null and empty input come back unchanged. Only the exact Environment.NewLine sequence is
        /// replaced; on Windows that is CR LF, so a lone LF or CR stays as it is. Example:
        /// "Subject" CR LF "Body" becomes "Subject", marker, "Body", ready for EmailSubject and
        /// EmailBody.
        /// </summary>
        public static string ReplaceNewLineSymbolWithLineFeed(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;
            // Turns real line breaks into the literal two-character marker used for storage.
            return input.Replace(Environment.NewLine, MailSourceSplitter);
        }

        /// <summary>
        /// Inverse of the helper above: every two-character marker becomes Environment.NewLine,
        /// including a backslash-n the user typed literally. The Contains check returns the same
        /// instance when there is nothing to replace.
        /// </summary>
        public static string ReplaceLineFeedSymbolWithNewLine(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            if (!input.Contains(MailSourceSplitter))
                return input;

            return input.Replace(MailSourceSplitter, Environment.NewLine);
        }


        // Serializable
        [DataMember(Name = "TimeoutInSec")]
        private int _timeoutInSec;
        /// <summary>
        /// Alert activation timeout in seconds. After activation
        /// target software will wait defined number of seconds before
        /// checking alert condition again.
        /// </summary>
        public int TimeoutInSec
        {
            // Activate adds this many seconds to the current time. InitDefault and Init set 10,
            // which is also the fallback of GetAlertTimeoutValueByString. The description text
            // casts this value to AlertTimeouts to find its label.
            get
            {
                return _timeoutInSec;
            }
            set
            {
                _timeoutInSec = value;
            }
        }

        // Serializable
        [DataMember(Name = "Expiration")]
        private DateTime? _expiration;
        /// <summary>
        /// If this property has value alert will be automaticlly 
        /// dereferenced after this time achived.
        /// </summary>
        public DateTime? Expiration
        {
            get
            {
                // Time alerts never expire; their stored expiration is hidden.
                if (AlertType == AlertType.TimeCondition)
                    return null;
                return _expiration;
            }
            // The setter stores the value even for time alerts. It stays hidden only while
            // AlertType is TimeCondition and becomes visible again if the type is changed.
            set
            {
                _expiration = value;
            }
        }

        /// <summary>
        /// A set expiration still in the future, or none at all, keeps the alert valid.
        /// </summary>
        public bool IsValid => Expiration == null || Expiration >= DateTime.Now;

        // Serializable
        [DataMember(Name = "Condition")]
        private AlertConditions _condition;
        /// <summary>
        /// Operator for <see cref="ConditionPrice"/> propery. For
        /// <see cref="AlertType.OrderStatus"/> alerts this property can be string.empty.
        /// </summary>
        public AlertConditions Condition
        {
            // Only Quotes alerts interpret this, in IsPriceConditionAchieved and in the
            // descriptions; chart-indicator alerts print it through ToIndicatorConditionStr.
            // PriceChange alerts ignore it and use PriceChangeType with the min and max bounds
            // instead.
            get
            {
                return _condition;
            }
            set
            {
                _condition = value;
            }
        }

        public bool IsTimeCondition
        {
            get { return AlertType == AlertType.TimeCondition; }
        }

        /// <summary>
        /// Example: ConditionPrice 1.2345 with PriceFormat "F5" gives "1.23450". A null PriceFormat
        /// falls back to general decimal formatting. The invariant culture keeps a dot as the
        /// separator whatever the user's locale.
        /// </summary>
        public string ConditionValueStr
        {
            get
            {
                if (IsTimeCondition)
                {
                    // Time alerts show the condition time; all others show the price in
                    // PriceFormat with invariant culture.
                    return ConditionDateTime.ToString(TimeCommon.DateTimeOutputFormat2);
                }
                else
                    return ConditionPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
        }



        // Serializable
        [DataMember(Name = "MaximumIteration")]
        private int _maximumIteration;
        /// <summary>
        /// If alert counter will achive this number alert will be
        /// automaticly dereferenced. Minumum number is 1.
        /// For <see cref="AlertType.OrderStatus"/> alerts this number is undefined.
        /// </summary>
        public int MaximumIteration
        {
            // Stored and shown here, but not compared with Counter anywhere in this class.
            // InitDefault sets 1 and Init sets 5. Alerts for which IsAlertWithTimeout is false do
            // not print it.
            get
            {
                return _maximumIteration;
            }
            set
            {
                _maximumIteration = value;
            }
        }

        // Serializable
        [DataMember(Name = "ConditionPrice")]
        private decimal _conditionPrice;
        /// <summary>
        /// One threshold serves several meanings: a price for ask and bid conditions, a spread in
        /// the units GetSpread returns for spread conditions, and an indicator value for
        /// chart-indicator alerts. Every comparison reads the raw field.
        /// </summary>
        public decimal ConditionPrice
        {
            get
            {
                return _conditionPrice;
            }
            set
            {
                _conditionPrice = value;
            }
        }



        // Serializable
        [DataMember(Name = "ConditionDateTime")]
        private DateTime _conditionDateTime;
        /// <summary>
        /// IsConditionTimeAchieved compares this with the caller-supplied now, and GetNearestTime
        /// compares it with DateTime.MaxValue. Its DateTimeKind is never inspected, so it must be
        /// on the same clock as the times passed in.
        /// </summary>
        public DateTime ConditionDateTime
        {
            get
            {
                return _conditionDateTime;
            }
            set { _conditionDateTime = value; }
        }

        // Serializable
        [DataMember(Name = "AlertType")]
        private AlertType _alertType;
        public AlertType AlertType
        {
            get { return _alertType; }
            set { _alertType = value; }
        }

        /// <summary>
        /// Gives a type label for lists. Quotes and PriceChange share the price label, and both
        /// economic-calendar types share one label. ToAlertTitleString uses different resource keys
        /// for titles.
        /// </summary>
        public string AlertTypeToLongString
        {
            get
            {
                switch (AlertType)
                {
                    case AlertType.OrderStatus:
                        return LocalizeDictionary.GetLocalizedString("Strings", "orderStatusAlertStr");
                    case AlertType.Quotes:
                    case AlertType.PriceChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", "priceAlertStr");
                    case AlertType.TimeCondition:
                        return LocalizeDictionary.GetLocalizedString("Strings", "timeAlertStr");
                    case AlertType.AccountState:
                        return LocalizeDictionary.GetLocalizedString("Strings", "accountStateAlertStr");
                    case AlertType.EconomicCalendarEvent:
                    case AlertType.EconomicCalendarCondition:
                        return LocalizeDictionary.GetLocalizedString("Strings", "economicCalendarAlertStr");
                    case AlertType.SymbolsChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", "symbolsChangeAlertStr");
                    case AlertType.AccountChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", "accountChangeAlertStr");
                    case AlertType.ChartIndicatorChange:
                        return LocalizeDictionary.GetLocalizedString("Strings", "chartIndicatorChangeAlertStr");
                }
                // Any AlertType not named in the switch above yields an empty label rather than a
                // generic one.
                return string.Empty;
            }
        }

        // Serializable
        [DataMember(Name = "OrderCondition")]
        private AlertOrderCondition _orderCondition;
        /// <summary>
        /// If <see cref="AlertType"/> variable equals <see cref="AlertType.OrderStatus"/> 
        /// defines condition for order.
        /// </summary>
        public AlertOrderCondition OrderCondition
        {
            get
            {
                return _orderCondition;
            }
            set
            {
                _orderCondition = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderType")]
        private AlertOrderType _orderType;
        public AlertOrderType OrderType
        {
            get
            {
                return _orderType;
            }
            set
            {
                _orderType = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderId")]
        private long? _orderId;
        /// <summary>
        /// If <see cref="AlertType"/> variable equals <see cref="AlertType.OrderStatus"/> 
        /// this property defined existing order id.
        /// </summary>
        public long? OrderId
        {
            // IsOrderConditionAchieved compares this with report.Order.OrderId. Net-position
            // alerts match on OrderSymbol instead, in IsOrderEqual. InitDefaultAlertOrder clears
            // it to null.
            get
            {
                return _orderId;
            }
            set
            {
                _orderId = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderTypeSide")]
        private string _orderTypeSide;
        /// <summary>
        /// Free text placed into the order and net-position format strings. UpdateAlertOrder
        /// overwrites it only with a non-empty value, and InitDefaultAlertOrder resets it to an
        /// empty string.
        /// </summary>
        public string OrderTypeSide
        {
            get
            {
                return _orderTypeSide;
            }
            set
            {
                _orderTypeSide = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderSymbol")]
        private Symbol _orderSymbol;
        /// <summary>
        /// Serialized as a whole Symbol object. Clone and InitFrom copy the reference, so source
        /// and copy share one Symbol instance. Its ContractSize and TradeAmountStep drive the
        /// volume formatting in GetOrderVolumeString.
        /// </summary>
        public Symbol OrderSymbol
        {
            get
            {
                return _orderSymbol;
            }
            set
            {
                _orderSymbol = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderAmount")]
        private decimal? _orderAmount;
        /// <summary>
        /// Holds the raw amount. GetOrderVolumeString divides it by the symbol's ContractSize when
        /// lots are requested, and prints nothing when either the amount or OrderSymbol is null.
        /// </summary>
        public decimal? OrderAmount
        {
            get
            {
                return _orderAmount;
            }
            set
            {
                _orderAmount = value;
            }
        }

        // Serializable
        [DataMember(Name = "OrderPrice")]
        private decimal? _orderPrice;
        public decimal? OrderPrice
        {
            get
            {
                return _orderPrice;
            }
            set
            {
                _orderPrice = value;
            }
        }

        // Not serializable
        /// <summary>
        /// Just a number that increase by one with
        /// every alert activation. Check <see cref="MaximumIteration"/>
        /// </summary>
        public int Counter { get; set; }

        // Not serializable
        private DateTime? _activationFinishTime;
        /// <summary>
        /// Used in <see cref="AlertService"/> to block alert
        /// from execution in <see cref="TimeoutInSec"/> interval.
        /// </summary>
        public DateTime? ActivationFinishTime
        {
            // Neither this nor Counter is a data member, so after deserialization the timeout
            // block is gone and Counter is 0. Activate sets it and the Enable setter clears it
            // when disabling. IsEnableAndNotActivated treats any value, past or future, as still
            // activated.
            get { return _activationFinishTime; }
            set { _activationFinishTime = value; }
        }

        public bool IsAlertWithTimeout
        {
            get
            {
                // Remote alerts and event-like types fire once per event, so timeout and iteration
                // do not apply to them.
                if (!IsLocalAlert)
                    return false;

                // For local alerts every type not listed falls to true, including Quotes,
                // PriceChange, TimeCondition, AccountState and ChartIndicatorChange.
                // AppendAlertInfoToString uses this to decide whether the iteration limit and
                // timeout are printed.
                switch (AlertType)
                {
                    case AlertType.OrderStatus:
                    case AlertType.EconomicCalendarEvent:
                    case AlertType.EconomicCalendarCondition:
                    case AlertType.SymbolsChange:
                    case AlertType.AccountChange:
                        return false;
                    default:
                        return true;
                }
            }
        }

        // Serializable
        [DataMember(Name = "AccountStateCondition")]
        private AccountStateCondition _accountStateCondition;
        /// <summary>
        /// Chooses between value checks (Equity, MarginLevel) and notification checks (MarginCall,
        /// MarginCallRevocation, StopOut). Each account-state check method accepts only its own
        /// subset.
        /// </summary>
        public AccountStateCondition AccountStateCondition
        {
            get
            {
                return _accountStateCondition;
            }
            set
            {
                _accountStateCondition = value;
            }
        }

        /// <summary>
        /// Not a data member. It only changes the title through GetNotificationTitle and is copied
        /// by Clone and InitFrom.
        /// </summary>
        public bool IsTestAlert { get; set; }

        // Serializable
        [DataMember(Name = "PriceChangeType")]
        private PriceChangeType _priceChangeType;
        public PriceChangeType PriceChangeType
        {
            get { return _priceChangeType; }
            set { _priceChangeType = value; }
        }

        // Serializable
        [DataMember(Name = "PriceChangeDeviationInPercentage")]
        private decimal _priceChangeDeviationInPercentage;
        
        /// <summary>
        /// IsPriceConditionAchieved reads only the min and max bounds. This percentage is stored,
        /// copied, reset to 0 and compared in IsEqualForImport.
        /// </summary>
        public decimal PriceChangeDeviationInPercentage
        {
            get { return _priceChangeDeviationInPercentage; }
            set { _priceChangeDeviationInPercentage = value; }
        }

        // Serializable
        [DataMember(Name = "PriceChangeMinPrice")]
        private decimal _priceChangeMinPrice;
        
        /// <summary>
        /// Lower bound of the PriceChange band, inclusive. Example: with min 1.1000 and max 1.2000,
        /// a bid of 1.0990 triggers with isValueUp false, 1.1500 does not trigger, and 1.2000
        /// triggers with isValueUp true.
        /// </summary>
        public decimal PriceChangeMinPrice
        {
            get { return _priceChangeMinPrice; }
            set { _priceChangeMinPrice = value; }
        }
        
        // Serializable
        [DataMember(Name = "PriceChangeMaxPrice")]
        private decimal _priceChangeMaxPrice;
        
        /// <summary>
        /// Upper bound of the band. Both bounds are compared with the raw ask, bid or spread. A
        /// Spread band therefore holds spread values in GetSpread units and is printed with
        /// SpreadFormat.
        /// </summary>
        public decimal PriceChangeMaxPrice
        {
            get { return _priceChangeMaxPrice; }
            set { _priceChangeMaxPrice = value; }
        }

        [DataMember(Name = "PriceFormat")]
        private string _priceFormat;
        /// <summary>
        /// A .NET numeric format string, applied with the invariant culture to ConditionPrice and
        /// the PriceChange bounds. InitDefault does not set it, so it stays null on new alerts
        /// until something assigns it.
        /// </summary>
        public string PriceFormat
        {
            get { return _priceFormat; }
            set { _priceFormat = value; }
        }

        [DataMember(Name = "AlertSymbolsChange")]
        private AlertSymbolsChange _alertSymbolsChange;
        /// <summary>
        /// Only the TradingMode, TradingSchedule, TradingCommission, TradingLimit and Swap values
        /// produce description text. IsEqualForImport compares the value for every alert type.
        /// </summary>
        public AlertSymbolsChange AlertSymbolsChange
        {
            get { return _alertSymbolsChange; }
            set { _alertSymbolsChange = value; }
        }

        [DataMember(Name = "AlertAccountChange")]
        private AlertAccountChange _alertAccountChange;
        public AlertAccountChange AlertAccountChange
        {
            get { return _alertAccountChange; }
            set { _alertAccountChange = value; }
        }

        [DataMember(Name = "AlertChartIndicatorChange")]
        private AlertChartIndicator _alertChartIndicatorChange;
        /// <summary>
        /// Read without a null check when describing a ChartIndicatorChange alert, so such alerts
        /// need this set. IsEqualForImport skips comparing it when this alert's value is null.
        /// </summary>
        public AlertChartIndicator AlertChartIndicatorChange
        {
            get { return _alertChartIndicatorChange; }
            set { _alertChartIndicatorChange = value; }
        }

        /// <summary>
        /// Profile name.
        /// </summary>
        [DataMember(Name = "ProfileName")]
        private string _profileName;
        
        /// <summary>
        /// Stored, copied and compared in IsEqualForImport; nothing in this class filters by it.
        /// </summary>
        public string ProfileName
        {
            get { return _profileName; }
            set { _profileName = value; }
        }

        [DataMember(Name = "MarginLevel")]
        private decimal? _marginLevel;
        public decimal MarginLevel
        {
            get
            {
                // Unset levels read as the defaults, 1.0 for margin and 10000.0 for equity, and
                // the default is stored on first read.
                if (!_marginLevel.HasValue)
                    _marginLevel = DefaultMarginLevel;
                return _marginLevel.Value;
            }
            set
            {
                _marginLevel = value;
            }
        }

        [DataMember(Name = "EquityLevel")]
        private decimal? _equityLevel;
        public decimal EquityLevel
        {
            get
            {
                if (!_equityLevel.HasValue)
                    _equityLevel = DefaultEquityLevel;
                return _equityLevel.Value;
            }
            set
            {
                _equityLevel = value;
            }
        }

        /// <summary>
        /// Not serialized and not copied by Clone or InitFrom. When set, the equity level is
        /// formatted with Currency.GetFormatByPrecision; when null, with the invariant culture.
        /// </summary>
        public int? DepoCurrencyPrecision { get; set; }

        [DataMember(Name = "IsEconomicCalendarEventByCurrency")]
        private bool _isEconomicCalendarEventByCurrency;
        /// <summary>
        /// Together with the volatility flag, this selects which filters
        /// IsEconomicCalendarConditionAchieved applies. The defaults from
        /// InitDefaultAlertEconomicCalendarCondition filter by volatility only.
        /// </summary>
        public bool IsEconomicCalendarEventByCurrency
        {
            get { return _isEconomicCalendarEventByCurrency; }
            set { _isEconomicCalendarEventByCurrency = value; }
        }

        [DataMember(Name = "IsEconomicCalendarEventByVolatility")]
        private bool _isEconomicCalendarEventByVolatility;
        public bool IsEconomicCalendarEventByVolatility
        {
            get { return _isEconomicCalendarEventByVolatility; }
            set { _isEconomicCalendarEventByVolatility = value; }
        }

        [DataMember(Name = "EconomicCalendarCurrency")]
        private string _economicCalendarCurrency;
        /// <summary>
        /// Compared with eventItem.CountryCurrency using ordinal string equality, so case matters:
        /// "usd" does not match "USD".
        /// </summary>
        public string EconomicCalendarCurrency
        {
            get { return _economicCalendarCurrency; }
            set { _economicCalendarCurrency = value; }
        }

        [DataMember(Name = "EconomicCalendarVolatility")]
        private EconomicCalendarVolatility _economicCalendarVolatility;
        /// <summary>
        /// Cast to int and compared with eventItem.Volatility, so the enum's numeric values must
        /// match the numbers the calendar items carry.
        /// </summary>
        public EconomicCalendarVolatility EconomicCalendarVolatility
        {
            get { return _economicCalendarVolatility; }
            set { _economicCalendarVolatility = value; }
        }

        [DataMember(Name = "EconomicCalendarEvents")]
        private List<EconomicCalendarItem> _economicCalendarEvents;
        public List<EconomicCalendarItem> EconomicCalendarEvents
        {
            // Never returns null; a deserialized alert without events gets an empty list on first
            // read.
            get => _economicCalendarEvents ?? (_economicCalendarEvents = new List<EconomicCalendarItem>());
            set => _economicCalendarEvents = value;
        }

        /// <summary>
        /// Runtime only. When a description is requested with appendTriggeredInfo and this is set,
        /// its Description replaces the whole condition text.
        /// </summary>
        public TriggeredAlertInfo TriggeredAlertInfo { get; set; }

        #endregion

        #region CTOR

        /// <summary>
        /// Deserialized instances skip this constructor. The lazy defaults in the IsLocalAlert,
        /// MarginLevel, EquityLevel and EconomicCalendarEvents getters cover members left unset in
        /// that case.
        /// </summary>
        public Alert(bool isLocalAlert = true)
        {
            InitDefault(isLocalAlert);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only enabled alerts that are not inside their activation timeout are tested, and only
        /// Quotes and PriceChange types; every other type returns false with activatedValue 0.
        /// </summary>
        public bool IsPriceConditionAchieved(FeedTick tick, ISymbolProvider symbolProvider, out decimal activatedValue, out bool isValueUp)
        {
            // Both out parameters must be assigned on every path. isValueUp is set once here
            // because only the PriceChange branches ever change it, while activatedValue is set at
            // each return.
            isValueUp = false;

            // A null tick yields no activation and sets both out values, since callers read them
            // regardless.
            if (tick == null)
            {
                activatedValue = 0;
                return false;
            }

            // The if has no braces, so the whole switch is its body. Disabled or activated alerts
            // skip to the final assignment and return false.
            if (IsEnableAndNotActivated)
                switch (AlertType)
                {
                    case AlertType.Quotes:
                        // The symbol is matched on the unique name, not the display name.
                        if (UniqueSymbolName == tick.Symbol)
                        {
                            switch (Condition)
                            {
                                // Example: with ConditionPrice 1.1000, an ask of 1.1005 meets
                                // AskHigherThan and reports 1.1005. An ask of exactly 1.1000 meets
                                // only the EqualsOr variant. A tick without an ask price never
                                // meets an ask condition.
                                case AlertConditions.AskHigherThan:
                                    if (tick.BestAskPrice != null && tick.BestAskPrice > _conditionPrice)
                                    {
                                        activatedValue = tick.BestAskPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.AskLowerThan:
                                    if (tick.BestAskPrice != null && tick.BestAskPrice < _conditionPrice)
                                    {
                                        activatedValue = tick.BestAskPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.AskEqualsOrHigherThan:
                                    if (tick.BestAskPrice != null && tick.BestAskPrice >= _conditionPrice)
                                    {
                                        activatedValue = tick.BestAskPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.AskEqualsOrLowerThan:
                                    if (tick.BestAskPrice != null && tick.BestAskPrice <= _conditionPrice)
                                    {
                                        activatedValue = tick.BestAskPrice.Value;
                                        return true;
                                    }
                                    break;
                                // Bid conditions mirror the ask ones on BestBidPrice. The reported
                                // activatedValue is always the side that was compared, never the
                                // condition price.
                                case AlertConditions.BidHigherThan:
                                    if (tick.BestBidPrice != null && tick.BestBidPrice > _conditionPrice)
                                    {
                                        activatedValue = tick.BestBidPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.BidLowerThan:
                                    if (tick.BestBidPrice != null && tick.BestBidPrice < _conditionPrice)
                                    {
                                        activatedValue = tick.BestBidPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.BidEqualsOrHigherThan:
                                    if (tick.BestBidPrice != null && tick.BestBidPrice >= _conditionPrice)
                                    {
                                        activatedValue = tick.BestBidPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.BidEqualsOrLowerThan:
                                    if (tick.BestBidPrice != null && tick.BestBidPrice <= _conditionPrice)
                                    {
                                        activatedValue = tick.BestBidPrice.Value;
                                        return true;
                                    }
                                    break;
                                case AlertConditions.SpreadHigherThan:
                                    // Spread conditions need the symbol from the provider; with no
                                    // provider or an unknown symbol the condition is treated as
                                    // not met.
                                    var symbol2 = symbolProvider?.GetSymbolOrNull(tick.Symbol);
                                    if (symbol2 != null)
                                    {
                                        // The spread is computed from the tick and the provider's
                                        // symbol, then compared with ConditionPrice as is. For
                                        // example, a spread of 15 with ConditionPrice 10 meets
                                        // SpreadHigherThan and reports 15.
                                        var spread2 = tick.GetSpread(symbol2);
                                        if (spread2 != null && spread2 > _conditionPrice)
                                        {
                                            activatedValue = spread2.Value;
                                            return true;
                                        }
                                    }
                                    break;
                                case AlertConditions.SpreadLowerThan:
                                    var symbol3 = symbolProvider?.GetSymbolOrNull(tick.Symbol);
                                    if (symbol3 != null)
                                    {
                                        var spread3 = tick.GetSpread(symbol3);
                                        if (spread3 != null && spread3 < _conditionPrice)
                                        {
                                            activatedValue = spread3.Value;
                                            return true;
                                        }
                                    }
                                    break;
                                case AlertConditions.SpreadEqualsOrHigherThan:
                                    var symbol7 = symbolProvider?.GetSymbolOrNull(tick.Symbol);
                                    if (symbol7 != null)
                                    {
                                        var spread7 = tick.GetSpread(symbol7);
                                        if (spread7 != null && spread7 >= _conditionPrice)
                                        {
                                            activatedValue = spread7.Value;
                                            return true;
                                        }
                                    }
                                    break;
                                case AlertConditions.SpreadEqualsOrLowerThan:
                                    var symbol8 = symbolProvider?.GetSymbolOrNull(tick.Symbol);
                                    if (symbol8 != null)
                                    {
                                        var spread8 = tick.GetSpread(symbol8);
                                        if (spread8 != null && spread8 <= _conditionPrice)
                                        {
                                            activatedValue = spread8.Value;
                                            return true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    case AlertType.PriceChange:
                        // PriceChange alerts match the symbol the same way but ignore Condition.
                        // The band from PriceChangeMinPrice to PriceChangeMaxPrice decides
                        // instead.
                        if (UniqueSymbolName == tick.Symbol)
                        {
                            switch (PriceChangeType)
                            {
                                case PriceChangeType.Ask:
                                    // The price-change range is inclusive at both ends: a value
                                    // equal to the min or max triggers.
                                    if (tick.BestAskPrice != null && (tick.BestAskPrice <= PriceChangeMinPrice || tick.BestAskPrice >= PriceChangeMaxPrice))
                                    {
                                        activatedValue = tick.BestAskPrice.Value;
                                        // isValueUp is true only when the upper bound was crossed;
                                        // a breach of the lower bound leaves it false.
                                        isValueUp = tick.BestAskPrice >= PriceChangeMaxPrice;
                                        return true;
                                    }
                                    break;
                                case PriceChangeType.Bid:
                                    if (tick.BestBidPrice != null && (tick.BestBidPrice <= PriceChangeMinPrice || tick.BestBidPrice >= PriceChangeMaxPrice))
                                    {
                                        activatedValue = tick.BestBidPrice.Value;
                                        isValueUp = tick.BestBidPrice >= PriceChangeMaxPrice;
                                        return true;
                                    }
                                    break;
                                // As with the spread conditions above, a missing provider or
                                // unknown symbol means no trigger. In all three branches, a value
                                // that satisfies both bounds, as when min equals max, reports
                                // isValueUp true.
                                case PriceChangeType.Spread:
                                    var symbol = symbolProvider?.GetSymbolOrNull(tick.Symbol);
                                    if (symbol != null)
                                    {
                                        var spread = tick.GetSpread(symbol);
                                        if (spread != null && (spread <= PriceChangeMinPrice || spread >= PriceChangeMaxPrice))
                                        {
                                            activatedValue = spread.Value;
                                            isValueUp = spread >= PriceChangeMaxPrice;
                                            return true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                }

            // Reached for disabled or activated alerts, non-price types, a different symbol, an
            // unmet condition, or a condition value not handled in the switches.
            activatedValue = 0;
            return false;
        }

        /// <summary>
        /// Returns the value the condition is measured on, or null for alert types that are not
        /// price based or an unmatched condition.
        /// </summary>
        public decimal? GetCurrentValueByCondition(EasyTick tick, Symbol symbol)
        {
            // Ignores Enable, the activation timeout and the symbol name, and dereferences the
            // tick, so callers pass a non-null tick for this alert's symbol. Each branch picks the
            // same quantity that IsPriceConditionAchieved compares for the configured condition or
            // PriceChangeType.
            switch (AlertType)
            {
                case AlertType.Quotes:
                    switch (Condition)
                    {
                        case AlertConditions.AskLowerThan:
                        case AlertConditions.AskHigherThan:
                        case AlertConditions.AskEqualsOrLowerThan:
                        case AlertConditions.AskEqualsOrHigherThan:
                            return(decimal?) tick.Ask;

                        case AlertConditions.BidLowerThan:
                        case AlertConditions.BidHigherThan:
                        case AlertConditions.BidEqualsOrLowerThan:
                        case AlertConditions.BidEqualsOrHigherThan:
                            return (decimal?) tick.Bid;

                        case AlertConditions.SpreadLowerThan:
                        case AlertConditions.SpreadHigherThan:
                        case AlertConditions.SpreadEqualsOrLowerThan:
                        case AlertConditions.SpreadEqualsOrHigherThan:
                            return tick.GetSpread(symbol);
                    }
                    break;

                case AlertType.PriceChange:
                    switch (PriceChangeType)
                    {
                        case PriceChangeType.Ask:
                            return (decimal?) tick.Ask;

                        case PriceChangeType.Bid:
                            return (decimal?) tick.Bid;

                        case PriceChangeType.Spread:
                            return tick.GetSpread(symbol);
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Time alerts fire once the condition time is reached or passed, but not while disabled or
        /// inside the activation timeout.
        /// </summary>
        public bool IsConditionTimeAchieved(DateTime now)
        {
            if (IsEnableAndNotActivated)
            {
                if (IsTimeCondition)
                {
                    // Inclusive: a ConditionDateTime of 12:00:00 with now at 12:00:00 already
                    // counts. After Activate the method returns false until ActivationFinishTime
                    // is cleared, even though the time stays in the past.
                    if (ConditionDateTime <= now)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the Expiration getter, which is always null for time alerts, so those never expire
        /// here.
        /// </summary>
        public bool IsExpirationAchieved(DateTime now)
        {
            // Disabled alerts never report expiry. The check is inclusive, so an expiration equal
            // to now counts. Here now comes from the caller, while IsValid reads DateTime.Now
            // itself.
            if (Enable)
                if (Expiration != null)
                    if (Expiration <= now)
                        return true;
            return false;
        }

        /// <summary>
        /// Unlike IsActivatedTimeoutFinished's sibling checks this does not require the alert to be
        /// not activated; it reports when the timeout set by Activate has run out.
        /// </summary>
        public bool IsActivatedTimeoutFinished()
        {
            // Compares with DateTime.Now, the same clock Activate uses. The method only reports
            // and does not clear ActivationFinishTime, so it keeps returning true until something
            // else clears it.
            if (Enable)
                if (ActivationFinishTime != null)
                    if (ActivationFinishTime <= DateTime.Now)
                        return true;
            return false;
        }

        /// <summary>
        /// Gives the earliest of condition time, expiration and timeout end, starting from
        /// DateTime.MaxValue; returns false when none of them applies, leaving dt at MaxValue.
        /// </summary>
        public bool GetNearestTime(out DateTime dt)
        {
            // Example: an enabled Quotes alert expiring at 18:00 whose activation ends at 12:00:10
            // yields 12:00:10 and true. Rebuilding from Ticks gives a DateTime of Unspecified
            // kind, whatever kind the inputs had.
            dt = DateTime.MaxValue;
            bool hasTime = false;

            // Condition time counts only for time alerts that are enabled and not currently
            // activated.
            if (IsEnableAndNotActivated && IsTimeCondition)
            {
                dt = new DateTime(Math.Min(dt.Ticks, ConditionDateTime.Ticks));
                hasTime = true;
            }

            // Expiration and the activation end count for any enabled alert, activated or not.
            // Time alerts add no expiry here because their Expiration getter returns null.
            if (Enable)
            {
                if (Expiration.HasValue)
                {
                    dt = new DateTime(Math.Min(dt.Ticks, Expiration.Value.Ticks));
                    hasTime = true;
                }
            }

            if (Enable)
            {
                if (ActivationFinishTime.HasValue)
                {
                    dt = new DateTime(Math.Min(dt.Ticks, ActivationFinishTime.Value.Ticks));
                    hasTime = true;
                }
            }

            return hasTime;
        }

        /// <summary>
        /// Matches an execution report to this order-status alert by order id, order kind and which
        /// condition the user picked; AnyModification accepts every listed status.
        /// </summary>
        public bool IsOrderConditionAchieved(ExecutionReport report)
        {
            // Requires Enable but, unlike the price and account checks, ignores the activation
            // timeout.
            if (Enable)
            {
                if (AlertType == AlertType.OrderStatus)
                {
                    // Reads report.Order without a null check, so reports passed here must carry
                    // an order.
                    switch (report.Status)
                    {
                        // These statuses do not check report.Order.IsPending; only the alert's own
                        // OrderType must be PendingOrder. Example: an alert with OrderId 42,
                        // PendingOrder and OrderActivated returns true for a PendingOrderTriggered
                        // report on order 42.
                        case ExecutionReportStatus.PendingOrderTriggered:
                        case ExecutionReportStatus.PendingOrderTriggeredPartialy:
                        case ExecutionReportStatus.PendingOrderActivated:
                            // Trigger and activation statuses apply only to pending-order alerts.
                            return OrderId == report.Order.OrderId && OrderType == AlertOrderType.PendingOrder && (OrderCondition == AlertOrderCondition.OrderActivated || OrderCondition == AlertOrderCondition.AnyModification);

                        case ExecutionReportStatus.PositionClosed:
                        case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                        case ExecutionReportStatus.PositionClosedPartialy:
                        case ExecutionReportStatus.PositionCanceled:
                        case ExecutionReportStatus.PendingOrderCanceled:
                        case ExecutionReportStatus.PendingOrderExpired:
                            // && binds tighter than ||, so this reads as (pending order and
                            // pending alert) or (position and position alert). Example: a Position
                            // alert for order 42 with OrderPositionClosed returns true on
                            // PositionClosed for order 42. The same alert returns false when its
                            // condition is OrderPositionModified.
                            if (OrderId == report.Order.OrderId)
                                if (report.Order.IsPending && OrderType == AlertOrderType.PendingOrder || report.Order.IsPosition && OrderType == AlertOrderType.Position)
                                    return OrderCondition == AlertOrderCondition.OrderPositionClosed || OrderCondition == AlertOrderCondition.AnyModification;
                            return false;
                        
                        // Swap charges and splits count as modifications, so OrderPositionModified
                        // and AnyModification alerts fire on them too.
                        case ExecutionReportStatus.PositionModified:
                        case ExecutionReportStatus.PositionChargedSwap:
                        case ExecutionReportStatus.PositionSplit:
                        case ExecutionReportStatus.PendingOrderSplit:
                        case ExecutionReportStatus.PendingOrderModified:
                            if (OrderId == report.Order.OrderId)
                                if (report.Order.IsPending && OrderType == AlertOrderType.PendingOrder || report.Order.IsPosition && OrderType == AlertOrderType.Position)
                                    return OrderCondition == AlertOrderCondition.OrderPositionModified || OrderCondition == AlertOrderCondition.AnyModification;
                            return false;
                    }
                }
            }
            // Disabled alerts, other types and statuses not listed above all end here.
            return false;
        }

        /// <summary>
        /// The set of statuses listed here mirrors the ones handled in IsOrderConditionAchieved;
        /// keep the two in step.
        /// </summary>
        public static bool IsAlertReportStatus(ExecutionReport er)
        {
            // Decides from the status alone, with no alert involved; er must be non-null.
            switch (er.Status)
            {
                case ExecutionReportStatus.PositionModified:
                case ExecutionReportStatus.PositionClosed:
                case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                case ExecutionReportStatus.PositionClosedPartialy:
                case ExecutionReportStatus.PositionCanceled:
                case ExecutionReportStatus.PositionChargedSwap:
                case ExecutionReportStatus.PositionSplit:
                case ExecutionReportStatus.PendingOrderSplit:
                case ExecutionReportStatus.PendingOrderTriggered:
                case ExecutionReportStatus.PendingOrderTriggeredPartialy:
                case ExecutionReportStatus.PendingOrderModified:
                case ExecutionReportStatus.PendingOrderCanceled:
                case ExecutionReportStatus.PendingOrderExpired:
                case ExecutionReportStatus.PendingOrderActivated:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Net positions have no order id, so they are matched on the symbol's unique name.
        /// </summary>
        public bool IsOrderEqual(NetPosition position)
        {
            // Ignores Enable. The null-conditional operators make two missing symbols compare
            // equal: an alert without OrderSymbol matches a position without Symbol. position
            // itself must be non-null.
            if (AlertType == AlertType.OrderStatus)
                if (OrderType == AlertOrderType.NetPosition)
                    return OrderSymbol?.UniqueName == position.Symbol?.UniqueName;
            return false;
        }

        /// <summary>
        /// Covers the two value-based account conditions checked by IsEquityConditionAchieved and
        /// IsMarginLevelConditionAchieved. The notification-based conditions are handled by
        /// IsAccountStateNotificationAchieved.
        /// </summary>
        public bool IsAccountStateInfoAlert()
        {
            return AlertType == AlertType.AccountState && (AccountStateCondition == AccountStateCondition.Equity || AccountStateCondition == AccountStateCondition.MarginLevel);
        }

        public bool IsEquityAlert()
        {
            return AlertType == AlertType.AccountState && AccountStateCondition == AccountStateCondition.Equity;
        }

        /// <summary>
        /// Fires when equity falls to or below EquityLevel; NaN equity never fires.
        /// </summary>
        public bool IsEquityConditionAchieved(double equity)
        {
            // Example: with the default EquityLevel of 10000, equity of 9999.5 or 10000 fires and
            // 10000.01 does not. EquityLevel is converted to double for the comparison.
            if (IsEnableAndNotActivated)
                if (AlertType == AlertType.AccountState)
                    if (AccountStateCondition == AccountStateCondition.Equity)
                        if (!double.IsNaN(equity))
                            if (equity <= (double)EquityLevel)
                                return true;
            return false;
        }

        /// <summary>
        /// Fires when margin level falls to or below MarginLevel; NaN and infinite values, which
        /// can occur with no margin used, never fire.
        /// </summary>
        public bool IsMarginLevelConditionAchieved(double marginLevel)
        {
            // Example: with the default MarginLevel of 1.0, a margin level of 0.95 or 1.0 fires
            // and 1.2 does not. The level is a ratio, the same unit the description prints with
            // P2.
            if (IsEnableAndNotActivated)
                if (AlertType == AlertType.AccountState)
                    if (AccountStateCondition == AccountStateCondition.MarginLevel)
                        if (!double.IsNaN(marginLevel))
                            if (!double.IsInfinity(marginLevel))
                                if (marginLevel <= (double)MarginLevel)
                                    return true;
            return false;
        }


        /// <summary>
        /// Maps each account-state condition to exactly one notification type; other conditions
        /// never fire through this path.
        /// </summary>
        public bool IsAccountStateNotificationAchieved(NotificationType notificationType)
        {
            // Example: a StopOut alert that receives a MarginCall notification returns false. Only
            // the condition matching the incoming notification type fires.
            if (IsEnableAndNotActivated)
                if (AlertType == AlertType.AccountState)
                {
                    if (AccountStateCondition == AccountStateCondition.MarginCall && NotificationType.MarginCall == notificationType)
                        return true;

                    if (AccountStateCondition == AccountStateCondition.MarginCallRevocation && NotificationType.MarginCallRevocation == notificationType)
                        return true;

                    if (AccountStateCondition == AccountStateCondition.StopOut && NotificationType.StopOut == notificationType)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Lists the same three notification types that IsAccountStateNotificationAchieved can
        /// match; any other type returns false.
        /// </summary>
        public static bool IsAlertNotificationType(NotificationType notificationType)
        {
            switch (notificationType)
            {
                case NotificationType.MarginCall:
                case NotificationType.MarginCallRevocation:
                case NotificationType.StopOut:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An event counts once its UTC time has passed and it has not yet been marked as
        /// triggered; events without a time are ignored.
        /// </summary>
        public bool IsEconomicCalendarEventsAchieved()
        {
            // The comparison is strict, so an event stamped exactly at DateTime.UtcNow is not yet
            // due, and the activation timeout is not consulted. Events already flagged
            // IsAlertTriggered are skipped, so each event counts only until that flag is set.
            if (Enable)
                if (AlertType == AlertType.EconomicCalendarEvent)
                    if (EconomicCalendarEvents.Any(item => !item.IsAlertTriggered && item.DateTimeInUtc != null && item.DateTimeInUtc < DateTime.UtcNow))
                        return true;
            return false;
        }

        /// <summary>
        /// Uses the same filter as IsEconomicCalendarEventsAchieved but skips the Enable and type
        /// checks, and materializes the list so later flag changes do not alter it.
        /// </summary>
        public IEnumerable<EconomicCalendarItem> GetEconomicCalendarEventsAchieved()
        {
            return EconomicCalendarEvents.Where(item => !item.IsAlertTriggered && item.DateTimeInUtc != null && item.DateTimeInUtc < DateTime.UtcNow).ToList();
        }

        /// <summary>
        /// Each filter applies only when its flag is set; with both flags off every event matches.
        /// </summary>
        public bool IsEconomicCalendarConditionAchieved(EconomicCalendarItem eventItem)
        {
            // Because of short-circuiting, eventItem is read only when a filter flag is set.
            // Example: volatility filter on at High with the currency filter off accepts any High
            // event in any currency. Activation state is not checked.
            if (Enable)
                if (AlertType == AlertType.EconomicCalendarCondition)
                    if (!IsEconomicCalendarEventByVolatility || eventItem.Volatility == (int)EconomicCalendarVolatility)
                        if (!IsEconomicCalendarEventByCurrency || eventItem.CountryCurrency == EconomicCalendarCurrency)
                            return true;
            return false;
        }

        /// <summary>
        /// The two types that IsPriceConditionAchieved and GetCurrentValueByCondition evaluate.
        /// </summary>
        public bool IsQuoteAlert()
        {
            return AlertType == AlertType.Quotes || AlertType == AlertType.PriceChange;
        }

        /// <summary>
        /// Shallow except for the economic calendar events list: OrderSymbol, TriggeredAlertInfo
        /// and the chart-indicator condition are shared with the original.
        /// </summary>
        public object Clone()
        {
            // The constructor runs InitDefault first, generating a throwaway Guid and defaults
            // that the assignments below overwrite. DepoCurrencyPrecision is not among the copied
            // members, so the clone keeps the null that initialization set.
            var clone = new Alert();

            clone.AlertGuid = AlertGuid;
            // Enable is assigned before ActivationFinishTime because setting Enable to false
            // clears the activation time. The later copy then restores the original's value.
            clone.Enable = Enable;
            clone.AlertActions = AlertActions;
            clone.UniqueSymbolName = UniqueSymbolName;
            // Backing fields are copied directly so a null display name or source stays null and
            // keeps falling back, instead of freezing today's fallback value.
            clone._displaySymbolName = _displaySymbolName;
            clone.Source = Source;
            clone._soundSource = _soundSource;
            clone._fileSource = _fileSource;
            clone._notificationSource = _notificationSource;
            clone._pushNotificationSource = _pushNotificationSource;
            clone._telegramNotificationSource = _telegramNotificationSource;
            clone._mailNotificationSource = _mailNotificationSource;
            clone.TimeoutInSec = TimeoutInSec;
            // Expiration is read through its getter, so a time alert's stored expiration is lost
            // in the clone.
            clone.Expiration = Expiration;
            clone.Condition = Condition;
            clone.MaximumIteration = MaximumIteration;
            clone.Counter = Counter;
            clone.ActivationFinishTime = ActivationFinishTime;
            clone.ConditionDateTime = ConditionDateTime;
            clone.ConditionPrice = ConditionPrice;
            clone.AlertType = AlertType;
            clone.OrderCondition = OrderCondition;
            clone.OrderType = OrderType;
            clone.OrderId = OrderId;
            clone.OrderTypeSide = OrderTypeSide;
            clone.OrderSymbol = OrderSymbol;
            clone.OrderAmount = OrderAmount;
            clone.OrderPrice = OrderPrice;
            clone.TriggeredAlertInfo = TriggeredAlertInfo;
            clone.AccountStateCondition = AccountStateCondition;
            // Reading MarginLevel and EquityLevel fills in defaults, so the clone always holds
            // explicit levels even when the original had none.
            clone.MarginLevel = MarginLevel;
            clone.EquityLevel = EquityLevel;
            clone.IsEconomicCalendarEventByCurrency = IsEconomicCalendarEventByCurrency;
            clone.IsEconomicCalendarEventByVolatility = IsEconomicCalendarEventByVolatility;
            clone.EconomicCalendarCurrency = EconomicCalendarCurrency;
            clone.EconomicCalendarVolatility = EconomicCalendarVolatility;
            clone.EconomicCalendarEvents = EconomicCalendarEvents.Clone();
            clone.PriceChangeType = PriceChangeType;
            clone.PriceChangeDeviationInPercentage = PriceChangeDeviationInPercentage;
            clone.PriceChangeMinPrice = PriceChangeMinPrice;
            clone.PriceChangeMaxPrice = PriceChangeMaxPrice;
            clone.PriceFormat = PriceFormat;
            // IsLocalAlert is set last because the new Alert() above starts as local and sets its
            // actions accordingly.
            clone.IsLocalAlert = IsLocalAlert;
            clone.IsTestAlert = IsTestAlert;
            clone.AlertSymbolsChange = AlertSymbolsChange;
            clone.AlertAccountChange = AlertAccountChange;
            clone.AlertChartIndicatorChange = AlertChartIndicatorChange;
            clone.ProfileName = ProfileName;
            
            return clone;
        }

        /// <summary>
        /// Makes a clone of alert, that will be sent to the service
        /// </summary>
        /// <returns></returns>
        public Alert CloneToServiceAlert()
        {
            // Service copies are not local and carry no actions, so only the condition is
            // evaluated remotely.
            Alert cloneAlert = (Alert)this.Clone();
            // Must follow Clone, which copies the local flag from this alert.
            cloneAlert.IsLocalAlert = false;
            cloneAlert.AlertActions = AlertActions.None;
            return cloneAlert;
        }

        public void InitDefaultAlertOrder()
        {
            // Resets only the order-description members. OrderCondition is left to the caller, and
            // both InitDefault and Init set it to OrderActivated. OrderTypeSide becomes empty
            // rather than null, so the format strings get an empty value.
            OrderType = AlertOrderType.PendingOrder;
            OrderId = null;
            OrderTypeSide = string.Empty;
            OrderSymbol = null;
            OrderAmount = null;
            OrderPrice = null;
        }

        public void InitDefaultAlertEconomicCalendarCondition()
        {
            // Default filter: volatility only, at High, with the currency filter off and its value
            // empty.
            IsEconomicCalendarEventByCurrency = false;
            IsEconomicCalendarEventByVolatility = true;
            EconomicCalendarCurrency = string.Empty;
            EconomicCalendarVolatility = EconomicCalendarVolatility.High;
        }

        public void InitDefaultAlertAccountState()
        {
            AccountStateCondition = AccountStateCondition.MarginCall;
            // Levels are cleared to null rather than set, so the getters supply the defaults on
            // first read.
            _marginLevel = null;
            _equityLevel = null;
            DepoCurrencyPrecision = null;
        }

        public void InitDefaultAlertEconomicCalendarEvent()
        {
            // Assigns a new empty list instead of clearing the old one, so any other holder of the
            // previous list keeps its items.
            EconomicCalendarEvents = new List<EconomicCalendarItem>();
        }

        public void InitDefaultAlertPriceChange()
        {
            // With both bounds at 0, a PriceChange alert left at these defaults meets bid >= max
            // for any non-negative bid. For example, a bid of 1.1 triggers at once with isValueUp
            // true.
            PriceChangeType = PriceChangeType.Bid;
            PriceChangeDeviationInPercentage = 0;
            PriceChangeMinPrice = 0;
            PriceChangeMaxPrice = 0;
        }

        /// <summary>
        /// Resets every field group; the constructor runs this, so a new alert is an enabled local
        /// Quotes alert with sound by default.
        /// </summary>
        public void InitDefault(bool isLocalAlert = true)
        {
            // Some members are not assigned here: ConditionDateTime, PriceFormat, Source, the
            // per-action sources other than sound, DisplaySymbolName, ProfileName and the
            // change-type conditions. They keep their current values, which on a new instance are
            // their type defaults.
            IsLocalAlert = isLocalAlert;
            IsTestAlert = false;
            // Every call creates a new identity, so re-initializing an existing alert also changes
            // its AlertGuid.
            AlertGuid = Guid.NewGuid().ToString();
            Enable = true;
            // Non-local alerts get no actions, matching what CloneToServiceAlert produces.
            AlertActions = isLocalAlert ? AlertActions.Sound : AlertActions.None;
            UniqueSymbolName = string.Empty;
            // Sets the sound source only; the shared Source stays null.
            SoundSource = "alert.wav";

            // Matches the 10-second fallback that GetAlertTimeoutValueByString returns for unknown
            // text.
            TimeoutInSec = 10;
            Expiration = null;

            // With ConditionPrice at 0.000, this default condition fires only on a bid below zero.
            Condition = AlertConditions.BidLowerThan;

            // One iteration by default, against five in Init.
            MaximumIteration = 1;
            Counter = 0;

            ActivationFinishTime = null;

            ConditionPrice = DefaultConditionPrice;

            AlertType = AlertType.Quotes;
            OrderCondition = AlertOrderCondition.OrderActivated;

            // The sub-initializers touch disjoint groups of members, so their order does not
            // matter.
            InitDefaultAlertOrder();
            InitDefaultAlertAccountState();
            InitDefaultAlertEconomicCalendarCondition();
            InitDefaultAlertEconomicCalendarEvent();

            TriggeredAlertInfo = null;
            InitDefaultAlertPriceChange();
        }

        /// <summary>
        /// Unlike InitDefault this leaves IsLocalAlert, IsTestAlert, Source and the other
        /// per-action sources unchanged.
        /// </summary>
        public void Init(string uniqueSymbolName, string displaySymbolName, DateTime expiration, AlertConditions condition, decimal conditionPrice)
        {
            // Always yields an enabled Quotes alert with the sound action, even when the alert was
            // created as non-local.
            AlertGuid = Guid.NewGuid().ToString();
            Enable = true;
            AlertActions = AlertActions.Sound;
            UniqueSymbolName = uniqueSymbolName;
            // Goes through the property setter, so a null or empty display name keeps the fallback
            // to uniqueSymbolName.
            DisplaySymbolName = displaySymbolName;
            SoundSource = "alert.wav";
            TimeoutInSec = 10;
            // The parameter is not nullable, so Init always sets an expiry. Because the type is
            // Quotes, the getter exposes it.
            Expiration = expiration;
            Condition = condition;
            MaximumIteration = 5;
            Counter = 0;
            ActivationFinishTime = null;
            ConditionPrice = conditionPrice;
            AlertType = AlertType.Quotes;
            OrderCondition = AlertOrderCondition.OrderActivated;

            InitDefaultAlertOrder();
            InitDefaultAlertAccountState();
            InitDefaultAlertEconomicCalendarCondition();
            InitDefaultAlertEconomicCalendarEvent();

            TriggeredAlertInfo = null;
            InitDefaultAlertPriceChange();
        }

        /// <summary>
        /// Copies all persisted and runtime state from another alert with the same sharing rules as
        /// Clone.
        /// </summary>
        public void InitFrom(Alert inputAlert)
        {
            AlertGuid = inputAlert.AlertGuid;
            // As in Clone, Enable is copied before ActivationFinishTime so that a false Enable
            // cannot erase the copied activation time.
            Enable = inputAlert.Enable;
            AlertActions = inputAlert.AlertActions;
            UniqueSymbolName = inputAlert.UniqueSymbolName;
            _displaySymbolName = inputAlert._displaySymbolName;
            Source = inputAlert.Source;

            _soundSource = inputAlert._soundSource;
            _fileSource = inputAlert._fileSource;
            _notificationSource = inputAlert._notificationSource;
            _pushNotificationSource = inputAlert._pushNotificationSource;
            _telegramNotificationSource = inputAlert._telegramNotificationSource;
            _mailNotificationSource = inputAlert._mailNotificationSource;

            TimeoutInSec = inputAlert.TimeoutInSec;
            // Read through the getter, so a TimeCondition source passes null and this alert's
            // stored expiration is overwritten with null.
            Expiration = inputAlert.Expiration;
            Condition = inputAlert.Condition;
            MaximumIteration = inputAlert.MaximumIteration;
            Counter = inputAlert.Counter;
            ActivationFinishTime = inputAlert.ActivationFinishTime;
            ConditionDateTime = inputAlert.ConditionDateTime;
            ConditionPrice = inputAlert.ConditionPrice;
            AlertType = inputAlert.AlertType;
            OrderCondition = inputAlert.OrderCondition;
            OrderType = inputAlert.OrderType;
            OrderId = inputAlert.OrderId;
            OrderTypeSide = inputAlert.OrderTypeSide;
            OrderSymbol = inputAlert.OrderSymbol;
            OrderAmount = inputAlert.OrderAmount;
            OrderPrice = inputAlert.OrderPrice;
            TriggeredAlertInfo = inputAlert.TriggeredAlertInfo;
            AccountStateCondition = inputAlert.AccountStateCondition;
            // Reading inputAlert's levels writes the defaults into inputAlert when its fields are
            // null, so the source object changes as a side effect. This alert always ends up with
            // explicit levels. inputAlert must be non-null.
            MarginLevel = inputAlert.MarginLevel;
            EquityLevel = inputAlert.EquityLevel;
            IsEconomicCalendarEventByCurrency = inputAlert.IsEconomicCalendarEventByCurrency;
            IsEconomicCalendarEventByVolatility = inputAlert.IsEconomicCalendarEventByVolatility;
            EconomicCalendarCurrency = inputAlert.EconomicCalendarCurrency;
            EconomicCalendarVolatility = inputAlert.EconomicCalendarVolatility;
            EconomicCalendarEvents = inputAlert.EconomicCalendarEvents.Clone();
            PriceChangeType = inputAlert.PriceChangeType;
            PriceChangeDeviationInPercentage = inputAlert.PriceChangeDeviationInPercentage;
            PriceChangeMinPrice = inputAlert.PriceChangeMinPrice;
            PriceChangeMaxPrice = inputAlert.PriceChangeMaxPrice;
            PriceFormat = inputAlert.PriceFormat;
            IsLocalAlert = inputAlert.IsLocalAlert;
            IsTestAlert = inputAlert.IsTestAlert;
            AlertSymbolsChange = inputAlert.AlertSymbolsChange;
            AlertAccountChange = inputAlert.AlertAccountChange;
            AlertChartIndicatorChange = inputAlert.AlertChartIndicatorChange;
            ProfileName = inputAlert.ProfileName;
        }

        /// <summary>
        /// OrderTypeSide is kept when typeSide is null or empty.
        /// </summary>
        public void UpdateAlertOrder(Symbol symbol, decimal amount, decimal? price, string typeSide = null)
        {
            // amount is not nullable, so after this call OrderAmount always has a value. price may
            // be null; with a null symbol the description then prints it as an empty string.
            OrderSymbol = symbol;
            OrderAmount = amount;
            OrderPrice = price;
            if (!string.IsNullOrEmpty(typeSide))
                OrderTypeSide = typeSide;
        }

        /// <summary>
        /// Use this method to prevent <see cref="AlertService"/> from
        /// executing alert twice.
        /// </summary>
        public void Activate()
        {
            // Blocks further triggering for TimeoutInSec seconds from now; Enable set to false
            // clears this.
            ActivationFinishTime = DateTime.Now + new TimeSpan(0, 0, TimeoutInSec);
        }

        /// <summary>
        /// Returns string for alert title.
        /// </summary>
        /// <param name="timeKind"></param>
        /// <param name="isVolumeInLots"></param>
        /// <param name="appendTriggeredInfo"></param>
        /// <returns></returns>
        public string ToLongString(TradeTimeKind timeKind, bool? isVolumeInLots = null, bool appendTriggeredInfo = false)
        {
            // Title first, then a period and a space, then the condition, actions and sources. The
            // iteration and expiration parts stay off through the helper's defaults. With
            // appendTriggeredInfo, the triggered description replaces the condition part.
            var alertStr = new StringBuilder($"{ToAlertTitleString()}.");
            alertStr.Append(" ");
            AppendAlertInfoToString(alertStr, timeKind, isVolumeInLots, appendTriggeredInfo, skipAction: false, skipSources: false);
            return alertStr.ToString();
        }

        public string ToExpiredString(TradeTimeKind timeKind, bool? isVolumeInLots = null)
        {
            // Same layout as ToLongString, but with the expired text in place of the title and
            // without the triggered description.
            var alertStr = new StringBuilder($"{LocalizeDictionary.GetLocalizedString("Strings", "alertIsExpired")}.");
            alertStr.Append(" ");
            AppendAlertInfoToString(alertStr, timeKind, isVolumeInLots);
            return alertStr.ToString();
        }

        /// <summary>
        /// Returns full string for alert
        /// </summary>
        /// <param name="timeKind"></param>
        /// <param name="isVolumeInLots"></param>
        /// <returns></returns>
        public string ToFullAlertInfoString(TradeTimeKind timeKind, bool? isVolumeInLots = null)
        {
            var alertStr = new StringBuilder();

            // No title. This is the only builder that turns on the iteration-and-timeout part and
            // the expiration part.
            AppendAlertInfoToString(alertStr, timeKind, isVolumeInLots, skipAction: false, skipMaxIterations: false, skipExpiration: false);

            return alertStr.ToString();
        }

        /// <summary>
        /// Describes the condition, or uses the triggered description instead when requested and
        /// present; the flags then add iterations, expiration, actions and sources.
        /// </summary>
        private void AppendAlertInfoToString(StringBuilder sb, TradeTimeKind timeKind, bool? isVolumeInLots = null, bool appendTriggeredInfo = false, bool skipAction = false, bool skipSources = false, bool skipMaxIterations = true, bool skipExpiration = true)
        {
            // Every part after the condition is prefixed with a comma and a space, so the result
            // reads as one sentence after whatever the caller already put into sb.
            if (!appendTriggeredInfo || TriggeredAlertInfo == null)
            {
                switch (AlertType)
                {
                    case AlertType.OrderStatus:
                        sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "order_alert")} {AlertOrderToLocalizedString(isVolumeInLots)}");
                        // The Description attribute text of the enum value is used as the resource
                        // key, so localized labels follow the attribute, not the enum member name.
                        sb.Append($@", {LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", OrderCondition.GetAttributeOfType<DescriptionAttribute>().Description)}");
                        break;

                    case AlertType.AccountState:
                        switch (AccountStateCondition)
                        {
                            case AccountStateCondition.MarginLevel:
                                // MarginLevel is a ratio, so "P2" shows 1.0 as 100.00 %.
                                sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "condition")} {string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLessThanOrEqual"), LocalizeDictionary.GetLocalizedString("Strings", "marginLevel"), MarginLevel.ToString("P2"))}");
                                break;
                            case AccountStateCondition.Equity:
                                // Without a known deposit precision the equity is printed in
                                // invariant form, e.g. 10000.0.
                                sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "condition")} { string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLessThanOrEqual"), LocalizeDictionary.GetLocalizedString("Strings", "equity"), !DepoCurrencyPrecision.HasValue ? EquityLevel.ToString(System.Globalization.CultureInfo.InvariantCulture) : EquityLevel.ToString(Currency.GetFormatByPrecision(DepoCurrencyPrecision.Value)))}");
                                break;
                            default:
                                // MarginCall, MarginCallRevocation and StopOut conditions carry no
                                // threshold and are printed by their description key alone.
                                sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", AccountStateCondition.GetAttributeOfType<DescriptionAttribute>().Description)}");
                                break;
                        }
                        break;

                    case AlertType.EconomicCalendarCondition:
                        sb.Append(GetEconomicCalendarConditionsString());
                        break;
                    case AlertType.EconomicCalendarEvent:
                        // Lists each event's own description, joined with a comma and a space; an
                        // empty list prints just the label.
                        sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "economicCalendarEvents_alert"), string.Join(", ", EconomicCalendarEvents.Select(item => item.GetDesctiptionString(timeKind))));
                        break;

                    case AlertType.PriceChange:
                        sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "symbol_alert")} {DisplaySymbolName}, ");
                        sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "condition")} ");
                        var textTemplate = LocalizeDictionary.GetLocalizedString("Strings", "itemIsLessOrMore");
                        switch (PriceChangeType)
                        {
                            case PriceChangeType.Ask:
                            case PriceChangeType.Bid:
                                // The type name comes from the enum's ToString, not from a
                                // resource, and the template receives the type, min and max.
                                // Example: Bid, 1.1 and 1.2 with PriceFormat "F4" give "Bid",
                                // "1.1000" and "1.2000".
                                sb.Append(string.Format(textTemplate, _priceChangeType.ToString(), PriceChangeMinPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture), PriceChangeMaxPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture)));
                                break;
                            case PriceChangeType.Spread:
                                // Spreads are printed with SpreadFormat, whole numbers only,
                                // instead of the symbol's price format.
                                sb.Append(string.Format(textTemplate, _priceChangeType.ToString(), PriceChangeMinPrice.ToString(SpreadFormat, System.Globalization.CultureInfo.InvariantCulture), PriceChangeMaxPrice.ToString(SpreadFormat, System.Globalization.CultureInfo.InvariantCulture)));
                                break;
                        }
                        break;
                    case AlertType.TimeCondition:
                        sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_TimeEquals")} {ConditionValueStr}");

                        break;
                    case AlertType.Quotes:
                        sb.Append($@"{LocalizeDictionary.GetLocalizedString("Strings", "symbol_alert")} {DisplaySymbolName}");
                        // Both EqualsOr directions render the same "reaches" wording. For example,
                        // AskEqualsOrHigherThan and AskEqualsOrLowerThan at 1.1000 both print ask
                        // reaches 1.1000. The strict conditions use their Description key instead.
                        if ((Condition == AlertConditions.AskEqualsOrHigherThan) || (Condition == AlertConditions.AskEqualsOrLowerThan))
                            sb.Append($@", {LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", "ask")} {LocalizeDictionary.GetLocalizedString("Strings", "reaches")} {ConditionPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        else if ((Condition == AlertConditions.BidEqualsOrHigherThan) || (Condition == AlertConditions.BidEqualsOrLowerThan))
                            sb.Append($@", {LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", "bid")} {LocalizeDictionary.GetLocalizedString("Strings", "reaches")} {ConditionPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        else if ((Condition == AlertConditions.SpreadEqualsOrHigherThan) || (Condition == AlertConditions.SpreadEqualsOrLowerThan))
                            sb.Append($@", {LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", "spread")} {LocalizeDictionary.GetLocalizedString("Strings", "reaches")} {ConditionPrice.ToString(SpreadFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        else
                            sb.Append($@", {LocalizeDictionary.GetLocalizedString("Strings", "condition")} {LocalizeDictionary.GetLocalizedString("Strings", Condition.GetAttributeOfType<DescriptionAttribute>().Description)} {ConditionPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        break;

                    // Other AlertSymbolsChange values append nothing here, leaving only the later
                    // parts.
                    case AlertType.SymbolsChange:
                        switch (AlertSymbolsChange)
                        {
                            case AlertSymbolsChange.TradingMode:
                            case AlertSymbolsChange.TradingSchedule:
                            case AlertSymbolsChange.TradingCommission:
                            case AlertSymbolsChange.TradingLimit:
                            case AlertSymbolsChange.Swap:
                                sb.Append(string.Format("{0} {1}, {2} {3}", LocalizeDictionary.GetLocalizedString("Strings", "type_alert"), LocalizeDictionary.GetLocalizedString("Strings", AlertType.GetAttributeOfType<DescriptionAttribute>().Description), LocalizeDictionary.GetLocalizedString("Strings", "condition"), LocalizeDictionary.GetLocalizedString("Strings", AlertSymbolsChange.GetAttributeOfType<DescriptionAttribute>().Description)));
                                break;
                        }
                        break;

                    case AlertType.AccountChange:
                        switch (AlertAccountChange)
                        {
                            case AlertAccountChange.Status:
                            case AlertAccountChange.Leverage:
                            case AlertAccountChange.NoTradingOperation:
                                sb.Append(string.Format("{0} {1}, {2} {3}", LocalizeDictionary.GetLocalizedString("Strings", "type_alert"), LocalizeDictionary.GetLocalizedString("Strings", AlertType.GetAttributeOfType<DescriptionAttribute>().Description), LocalizeDictionary.GetLocalizedString("Strings", "condition"), LocalizeDictionary.GetLocalizedString("Strings", AlertAccountChange.GetAttributeOfType<DescriptionAttribute>().Description)));
                                break;
                        }
                        break;

                    case AlertType.ChartIndicatorChange:
                        sb.Append(
                            $"{LocalizeDictionary.GetLocalizedString("Strings", "chartColon")} {AlertChartIndicatorChange.ChartTitle}, " +
                            $"{LocalizeDictionary.GetLocalizedString("Strings", "indicatorColon")} {AlertChartIndicatorChange.IndicatorName}, " +
                            $"{LocalizeDictionary.GetLocalizedString("Strings", "outputColon")} {AlertChartIndicatorChange.LineName} " + 
                            $"{Condition.ToIndicatorConditionStr()} {ConditionPrice.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        break;
                }
            }
            else
                sb.Append(TriggeredAlertInfo.Description);

            // The timeout label is found through the AlertTimeouts member with the same numeric
            // value as TimeoutInSec, the reverse of GetAlertTimeoutValueByString.
            if (!skipMaxIterations && IsAlertWithTimeout)
            {
                sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "maximumIterations")} {MaximumIteration}" +
                    $", {LocalizeDictionary.GetLocalizedString("Strings", "timeout_alert")} {LocalizeDictionary.GetLocalizedString("Strings", ((AlertTimeouts)TimeoutInSec).GetAttributeOfType<DescriptionAttribute>().Description)}");
            }

            if (!skipExpiration)
            {
                // Uses the Expiration getter, so time alerts never print an expiry even when one
                // is stored.
                if (Expiration.HasValue)
                {
                    sb.Append(
                        $", {LocalizeDictionary.GetLocalizedString("Strings", "expiration_alert")} {Expiration.Value.ToString(TimeCommon.DateTimeOutputFormat2)}");
                }
            }

            if (!skipAction)
            {
                sb.Append($", {GetActionsStr()}");
            }

            if (!skipSources)
            {
                // Each source is printed only when its action flag is set and its resolved value,
                // after falling back to Source, is non-empty. Example: Sound with SoundSource
                // "alert.wav" adds the sound label followed by alert.wav.
                if (IsSoundAction && !string.IsNullOrEmpty(SoundSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "sound_alert")} {SoundSource}");
                }

                if (IsFileAction && !string.IsNullOrEmpty(FileSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "file_alert")} {FileSource}");
                }

                if (IsNotificationAction && !string.IsNullOrEmpty(NotificationSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "notification_alert")} {NotificationSource}");
                }

                if (IsPushNotificationAction && !string.IsNullOrEmpty(PushNotificationSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "pushNotification_alert")} {PushNotificationSource}");
                }

                if (IsTelegramNotificationAction && !string.IsNullOrEmpty(TelegramNotificationSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "telegramNotification_alert")} {TelegramNotificationSource}");
                }

                if (IsMailNotificationAction && !string.IsNullOrEmpty(MailNotificationSource))
                {
                    sb.Append($", {LocalizeDictionary.GetLocalizedString("Strings", "mailNotification_alert")} {MailNotificationSource}");
                }
            }
        }

        /// <summary>
        /// Lists every set action flag except None in enum order; the header switches to plural for
        /// more than one action.
        /// </summary>
        public string GetActionsStr(bool appendHeader = true)
        {
            // Enum.GetValues returns members in ascending value order, so the list follows the
            // enum's numeric order. If the enum defines combined members, they are listed too
            // whenever all their bits are set.
            List<string> actions = new List<string>();
            foreach (AlertActions value in Enum.GetValues(typeof(AlertActions)))
            {
                if (value != AlertActions.None)
                    if ((AlertActions & value) == value)
                        actions.Add(LocalizeDictionary.GetLocalizedString("Strings", value.GetAttributeOfType<DescriptionAttribute>().Description));
            }
            // Example: Sound plus Notification gives two entries and the plural header key. A
            // single action uses the singular key, and None leaves the singular header with
            // nothing after it.
            if (appendHeader)
                return $"{LocalizeDictionary.GetLocalizedString("Strings", actions.Count > 1 ? "actions_alert" : "action")} {string.Join(", ", actions)}";
            else
                return $"{string.Join(", ", actions)}";
        }

        public string AlertOrderToLocalizedString(bool? isVolumeInLots)
        {
            // Volume is empty when OrderAmount or OrderSymbol is missing, and symbol is null
            // without OrderSymbol; string.Format prints both as empty.
            string volume = GetOrderVolumeString(isVolumeInLots);
            string symbol = OrderSymbol?.DisplayName;
            // Without a symbol the price falls back to plain ToString, which is empty when
            // OrderPrice is null.
            string price = OrderSymbol != null ? OrderSymbol.PriceToFormatString(OrderPrice) : OrderPrice.ToString();

            // Net positions have no order id, so they use a format without it.
            if (OrderType != AlertOrderType.NetPosition)
            {
                // fmtStrOrder receives five arguments starting with OrderId, and fmtStrNetPosition
                // receives four without it, so the resource placeholders must match these
                // positions.
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder"),
                    OrderId, OrderTypeSide, volume, symbol, price);
            }
            else // AlertOrderType.NetPosition
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNetPosition"),
                    OrderTypeSide, volume, symbol, price);
            }
        }

        public string GetEconomicCalendarConditionsString()
        {
            // Each half shows the configured value when its filter flag is on and the localized
            // any-value text when it is off. The halves are joined as volatility, a comma, then
            // currency.
            var volatilityStr = $"{LocalizeDictionary.GetLocalizedString("Strings", "volatility_alert")} {(IsEconomicCalendarEventByVolatility ? EconomicCalendarVolatility.GetVolatilityString() : LocalizeDictionary.GetLocalizedString("Strings", "anyVolatility"))}";
            var currencyStr = $"{LocalizeDictionary.GetLocalizedString("Strings", "currency_alert")} {(IsEconomicCalendarEventByCurrency ? EconomicCalendarCurrency : LocalizeDictionary.GetLocalizedString("Strings", "anyCurrency"))}";
            return $"{volatilityStr}, {currencyStr}";
        }

        public string ToAlertTitleString()
        {
            // PriceChange is not listed, so it falls to the generic alert title, whereas
            // AlertTypeToLongString groups it with Quotes.
            var alertStr = string.Empty;
            switch (AlertType)
            {
                case AlertType.Quotes:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "priceAlert");
                    break;
                case AlertType.OrderStatus:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "tradeAlert");
                    break;
                case AlertType.TimeCondition:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "timeAlert");
                    break;
                case AlertType.AccountState:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "accountStateAlert");
                    break;
                case AlertType.EconomicCalendarEvent:
                case AlertType.EconomicCalendarCondition:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "economicCalendarAlert");
                    break;
                case AlertType.SymbolsChange:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "symbolsChangeAlertStr");
                    break;
                case AlertType.AccountChange:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "accountChangeAlertStr");
                    break;
                case AlertType.ChartIndicatorChange:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "chartIndicatorChangeAlert");
                    break;
                default:
                    alertStr = LocalizeDictionary.GetLocalizedString("Strings", "alert");
                    break;
            }

            // The test flag changes the title produced for notifications.
            return alertStr.GetNotificationTitle(IsTestAlert);
        }

        /// <summary>
        /// Finds the timeout whose localized label equals the given text; unknown text gives the
        /// default of 10 seconds.
        /// </summary>
        public static int GetAlertTimeoutValueByString(string str)
        {
            // Labels are compared in the current UI language, so text produced under another
            // culture falls through to 10. The first member whose label matches wins.
            foreach (AlertTimeouts value in Enum.GetValues(typeof(AlertTimeouts)))
            {
                if (LocalizeDictionary.GetLocalizedString("Strings", value.GetAttributeOfType<DescriptionAttribute>().Description) == str)
                    return (int)value;
            }

            return 10;
        }

        /// <summary>
        /// AlertGuid, Enable, IsLocalAlert, IsTestAlert, PriceFormat, Counter and
        /// ActivationFinishTime are not compared, so one alert saved twice under different ids
        /// compares equal. Account levels are compared as raw nullable fields, so an unset
        /// MarginLevel differs from an explicit 1.0 even though both read as 1.0.
        /// </summary>
        public bool IsEqualForImport(Alert other)
        {
            // Actions are compared as the whole flag set: Sound versus Sound combined with File is
            // unequal.
            if (_alertAction != other._alertAction)
                return false;

            // The guard requires both alerts to have the same type; the comparison below then
            // branches on this alert's type only.
            if (_alertType == other._alertType && IsTimeCondition == other.IsTimeCondition)
            {
                // Order-status alerts are compared by order id, or by symbol unique name for net
                // positions, plus order condition; all other types compare timeout, iteration
                // limit and the fields of their own kind.
                bool eq = _alertType != AlertType.OrderStatus ?
                    (_timeoutInSec == other._timeoutInSec &&
                     _maximumIteration == other._maximumIteration &&
                     (IsTimeCondition
                         ? _conditionDateTime == other._conditionDateTime
                         : (_alertType == AlertType.AccountState
                             ? (_accountStateCondition == other._accountStateCondition &&
                                (_accountStateCondition != AccountStateCondition.MarginLevel || _marginLevel == other._marginLevel) &&
                                (_accountStateCondition != AccountStateCondition.Equity || _equityLevel == other._equityLevel))
                             : _alertType == AlertType.EconomicCalendarCondition ? (_isEconomicCalendarEventByCurrency == other._isEconomicCalendarEventByCurrency &&
                                                                                    _isEconomicCalendarEventByVolatility == other._isEconomicCalendarEventByVolatility &&
                                                                                    _economicCalendarCurrency == other._economicCalendarCurrency &&
                                                                                    _economicCalendarVolatility == other._economicCalendarVolatility)
                             : _alertType == AlertType.EconomicCalendarEvent ? Extensions.CollectionExtensions.Equals<EconomicCalendarItem>(_economicCalendarEvents, other._economicCalendarEvents)
                             : _alertType == AlertType.PriceChange ? ( _symbolName == other._symbolName && DisplaySymbolName == other.DisplaySymbolName && _priceChangeType == other._priceChangeType && _priceChangeDeviationInPercentage == other._priceChangeDeviationInPercentage && _priceChangeMinPrice == other._priceChangeMinPrice && _priceChangeMaxPrice == other._priceChangeMaxPrice)
                             : (_symbolName == other._symbolName && DisplaySymbolName == other.DisplaySymbolName && _condition == other._condition && _conditionPrice == other._conditionPrice)))) : (_orderType != AlertOrderType.NetPosition ? (_orderId == other._orderId) : (_orderSymbol?.UniqueName == other._orderSymbol?.UniqueName)) && _orderCondition == other._orderCondition;

                // These checks apply to every type. Per-action sources are compared through their
                // getters, so an alert with a null sound source and Source "a.wav" equals one with
                // both set to "a.wav".
                if (eq && _alertSymbolsChange == other._alertSymbolsChange && 
                    _alertAccountChange == other._alertAccountChange && 
                    (_alertChartIndicatorChange == null || _alertChartIndicatorChange.Equals(other._alertChartIndicatorChange)) && 
                    _profileName == other._profileName &&
                    _source == other._source &&
                    FileSource == other.FileSource &&
                    SoundSource == other.SoundSource &&
                    NotificationSource == other.NotificationSource &&
                    PushNotificationSource == other.PushNotificationSource &&
                    TelegramNotificationSource == other.TelegramNotificationSource &&
                    MailNotificationSource == other.MailNotificationSource)
                {
                    // Nullable DateTime equality already treats two nulls as equal, so both
                    // branches give the same result as a single comparison.
                    if (Expiration == null)
                        return other.Expiration == null;
                    else
                        return (Expiration == other.Expiration);
                }
            }

            return false;
        }

        #endregion

        #region Supports methods

        /// <summary>
        /// Returns an empty string when the order amount or symbol is missing, so callers always
        /// get a string to format.
        /// </summary>
        private string GetOrderVolumeString(bool? isVolumeInLots = null)
        {
            const string volumeFormatStr = "0.{0}{1}";

            // Requesting lots needs a non-zero ContractSize, because the amount is divided by it
            // as a decimal.
            if (OrderAmount != null && OrderSymbol != null)
            {
                // Lots are the amount divided by ContractSize; e.g. amount 25000 with ContractSize
                // 100000 gives 0.25.
                decimal amount = isVolumeInLots == null || isVolumeInLots == false ? OrderAmount.Value : OrderAmount.Value / (decimal)OrderSymbol.ContractSize;

                int precision;
                // Same test as isVolumeInLots == true, matching the choice made for amount above.
                if (isVolumeInLots != null && isVolumeInLots == true)
                {
                    // Precision in lots comes from the step as a fraction of the contract; e.g.
                    // step 1000 and ContractSize 100000 give |Log10(0.01)| = 2 decimals.
                    var abs = Math.Abs(Math.Log10((double)OrderSymbol.TradeAmountStep / OrderSymbol.ContractSize));
                    // A zero step makes the logarithm infinite, so two decimals are used instead.
                    precision = !double.IsInfinity(abs) ? (int)Math.Ceiling(abs) : 2;
                }
                else
                {
                    // Outside lots the step is in amount units. For example, a step of 1000 gives
                    // a Log10 of 3 and no decimals, while 0.01 gives two.
                    var log10 = Math.Log10((double)OrderSymbol.TradeAmountStep);
                    // Steps of 1 or more need no decimals; a zero step gives negative infinity and
                    // is handled the same way.
                    if (double.IsInfinity(log10) || log10 >= 0)
                        // Log10(1) = 0; Log10(0.01) = -2; Log10(5) = 0.698970031738281
                        precision = 0;
                    else
                    {
                        // Fractional steps round up, e.g. a step of 0.05 gives |Log10(0.05)| of
                        // about 1.30 and precision 2.
                        precision = (int)Math.Ceiling(Math.Abs(log10));
                    }
                }

                // The remaining digits up to Symbol.MaxVolumePrecision become optional '#' places.
                int leftPart = Symbol.MaxVolumePrecision - precision;

                // With precision 2 and a MaxVolumePrecision of 4 the format is "0.00##"; when
                // precision reaches the maximum no optional places are added.
                var formatStr = string.Format(volumeFormatStr, new string('0', precision), precision < Symbol.MaxVolumePrecision ? new string('#', leftPart) : null);

                // Example: 0.25 lots with format "0.00##" prints "0.25", and 1.5 with "0.####"
                // prints "1.5". With "0.####", 3 prints as "3", since the separator is dropped
                // when no decimals follow. The ternary above builds the '#' string only when
                // leftPart is positive, since a negative count would throw.
                return amount.ToString(formatStr, System.Globalization.CultureInfo.InvariantCulture);

            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// F0 rounds spreads to whole numbers, so 12.6 prints as 13. The field is static and not
        /// readonly, so changing it affects every alert's spread text.
        /// </summary>
        public static string SpreadFormat = "F0";

    }
}

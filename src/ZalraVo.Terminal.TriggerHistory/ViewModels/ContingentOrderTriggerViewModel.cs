/*
 * Wraps a contingent-order trigger report for display in a grid, pairing raw report values with
 * formatted strings. Times use the configured date-time format, and enum values are localized
 * through their Description attribute. Symbol-dependent properties fall back to the report's
 * stored symbol name or an empty string until a Symbol object is attached. UpdateSymbol attaches
 * that Symbol later and notifies bindings. AppendToClipboardString writes one tab-separated row
 * built from the formatted properties.
 */
using System;
using System.ComponentModel;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.TriggerHistory.ViewModels;

public class ContingentOrderTriggerViewModel : ViewModelBase<ContingentOrderTriggerReport>
{
    public ContingentOrderTriggerViewModel(ContingentOrderTriggerReport model)
        : base(model) { }

    public string Id => Model.Id;
    public long ContingentOrderId => Model.ContingentOrderId;
    public DateTime TransactionTime => Model.TransactionTime;
    /// <summary>
    /// The format is read from Config on every get, so a changed setting shows on the next read.
    /// </summary>
    public string TransactionTimeStr => Model.TransactionTime.ToString(Config.Instance.Window.DateTimeFormat);
    public ContingentOrderTriggerType TriggerType => Model.TriggerType;
    /// <summary>
    /// The enum member's Description text is the resource key looked up in the "Strings"
    /// dictionary.
    /// </summary>
    public string TriggerTypeStr => LocalizeDictionary.GetLocalizedString("Strings", Model.TriggerType.GetAttributeOfType<DescriptionAttribute>().Description);

    public TriggerResultState TriggerState => Model.TriggerState;
    public string TriggerStateStr => LocalizeDictionary.GetLocalizedString("Strings", Model.TriggerState.GetAttributeOfType<DescriptionAttribute>().Description);

    public DateTime? TriggerTime => Model.TriggerTime;
    /// <summary>
    /// A missing trigger time renders as an empty string, so its clipboard column stays in place.
    /// </summary>
    public string TriggerTimeStr => Model.TriggerTime?.ToString(Config.Instance.Window.DateTimeFormat) ?? string.Empty;

    public long? OrderIdTriggeredBy => Model.OrderIdTriggeredBy;

    public Symbol Symbol => Model.Symbol;
    public bool IsSymbolAvailable => Symbol != null;
    public string UniqueSymbolName => Model.SymbolName;
    /// <summary>
    /// Without a resolved Symbol, the stored name is shown instead; for example, a null Symbol
    /// displays Model.SymbolName.
    /// </summary>
    public string SymbolDisplayName => Symbol?.DisplayName ?? Model.SymbolName;
    public string SymbolDescription => Symbol?.Description ?? Model.SymbolName;
    public string SymbolIsin => Symbol?.ISIN ?? string.Empty;
    public string MarginCurrency => Symbol?.MarginCurrency ?? string.Empty;
    public string ProfitCurrency => Symbol?.ProfitCurrency ?? string.Empty;
    /// <summary>
    /// The global setting forces the logo on, and the per-symbol check decides otherwise.
    /// </summary>
    public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons ||
                                        Symbol.IsAsset2LogoRequired();

    public OrderSide Side => Model.Side;
    public string TypeSide => Model.GetTypeString();

    public decimal? PriceDecimalValue
    {
        get
        {
            // Stop and StopLimit orders show their stop price here, and other types show Price;
            // precision comes from the Symbol, or from Symbol.Default when none is attached.
            if (Model.Type == OrderType.Stop || Model.Type == OrderType.StopLimit)
                return Model.StopPrice?.ToDecimalDigitsMoreOrEqualDefined((Symbol ?? Symbol.Default).Precision);

            return Model.Price?.ToDecimalDigitsMoreOrEqualDefined((Symbol ?? Symbol.Default).Precision);
        }
    }

    public decimal? LimitPriceDecimalValue
    {
        get
        {
            // Only StopLimit orders carry a separate limit price, held in Model.Price; every other
            // type yields null.
            if (Model.Type == OrderType.StopLimit)
                return Model.Price?.ToDecimalDigitsMoreOrEqualDefined((Symbol ?? Symbol.Default).Precision);
            return null;
        }
    }

    /// <summary>
    /// With a Symbol, the volume is converted to lots; without one, the raw amount is shown
    /// unchanged.
    /// </summary>
    public decimal AmountDecimalValue =>
        Symbol != null
            ? Symbol.VolumeToLotQtyInDecimal((double)Model.Amount)
            : Model.Amount;

    public long? RelatedOrderId => Model.RelatedOrderId;

    public void UpdateSymbol(Symbol symbol)
    {
        // All symbol-derived properties are raised so that their bindings are refreshed.
        if (Model.Symbol != symbol)
        {
            // The model is updated before notifying, so handlers that re-read the properties see
            // the new symbol.
            Model.Symbol = symbol;
            RaisePropertyChanged(nameof(IsSymbolAvailable));
            RaisePropertyChanged(nameof(Symbol));
            RaisePropertyChanged(nameof(SymbolDisplayName));
            RaisePropertyChanged(nameof(SymbolDescription));
            RaisePropertyChanged(nameof(SymbolIsin));
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
            RaisePropertyChanged(nameof(IsAsset2LogoVisible));
            RaisePropertyChanged(nameof(PriceDecimalValue));
            RaisePropertyChanged(nameof(LimitPriceDecimalValue));
            RaisePropertyChanged(nameof(AmountDecimalValue));
        }
    }

    /// <summary>
    /// Columns follow a fixed order with no trailing tab or newline, so the caller separates rows;
    /// null ids and prices append nothing, which leaves empty columns.
    /// </summary>
    public void AppendToClipboardString(StringBuilder sb)
    {
        sb.Append(ContingentOrderId);
        sb.Append("\t");
        sb.Append(TransactionTimeStr);
        sb.Append("\t");
        sb.Append(TriggerTypeStr);
        sb.Append("\t");
        sb.Append(OrderIdTriggeredBy);
        sb.Append("\t");
        sb.Append(TriggerTimeStr);
        sb.Append("\t");
        sb.Append(TriggerStateStr);
        sb.Append("\t");
        sb.Append(TypeSide);
        sb.Append("\t");
        sb.Append(SymbolDisplayName);
        sb.Append("\t");
        sb.Append(SymbolDescription);
        sb.Append("\t");
        sb.Append(SymbolIsin);
        sb.Append("\t");
        sb.Append(AmountDecimalValue);
        sb.Append("\t");
        sb.Append(PriceDecimalValue);
        sb.Append("\t");
        sb.Append(LimitPriceDecimalValue);
        sb.Append("\t");
        sb.Append(RelatedOrderId);
    }
}

using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// The column set of a grid. GridConfig stores it through this base type, so every column set
    /// is listed as a KnownType; without it the serializer can neither write nor read it.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    [KnownType(typeof(QuotesSymbolsColumns))]
    [KnownType(typeof(ToolboxAlertsColumns))]
    [KnownType(typeof(ToolboxAssetHistoryColumns))]
    [KnownType(typeof(ToolboxCashAssetsColumns))]
    [KnownType(typeof(ToolboxCashTradeColumns))]
    [KnownType(typeof(ToolboxDebugColumns))]
    [KnownType(typeof(ToolboxExposureColumns))]
    [KnownType(typeof(ToolboxGrossTradeColumns))]
    [KnownType(typeof(ToolboxHistoryColumns))]
    [KnownType(typeof(ToolboxJournalColumns))]
    [KnownType(typeof(ToolboxNetTradeColumns))]
    public abstract class ColumnsInfo : BaseConfig
    {
        /// <summary>
        /// Puts every column's width back to its auto-arrange width.
        /// </summary>
        public abstract void SetAutoArrangeWidths();
    }
}

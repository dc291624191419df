/*
 * Holds one earnings report of a symbol and lets it be copied, shown as a corporate action, or
 * rebound to another Symbol object. Clone copies every property into a new instance. ToCorpAction
 * dates the action by EpsReportDate, builds a localized description from FiscalPeriod and
 * ActualEps, and links back to this object. UpdateSymbolProperties replaces Symbol with the
 * provider's instance of the same unique name.
 */
using System;
using WPFLocalizeExtension.Engine;
using System.Text;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class RecentEarning : ICloneable, Interfaces.IConvertableToCorpAction
  {
    #region Properties

    public string Id { get; set; }
    /// <summary>
    /// May be null: ToCorpAction and UpdateSymbolProperties both read it with the null-conditional
    /// operator.
    /// </summary>
    public Symbol Symbol { get; set; }
    public string Period { get; set; }
    public string FiscalPeriod { get; set; }
    public DateTime? FiscalEndDate { get; set; }
    /// <summary>
    /// Becomes the date of the corporate action, so a null here gives an action without a date.
    /// </summary>
    public DateTime? EpsReportDate { get; set; }
    public string AnnounceTime { get; set; }
    /// <summary>
    /// A null value prints as nothing in the description, e.g. "label: ; ".
    /// </summary>
    public double? ActualEps { get; set; }
    public double? ConsensusEps { get; set; }
    public double? EpsSurpriseDollar { get; set; }
    public long? NumberOfEstimates { get; set; }
    public double? YearAgo { get; set; }
    public double? YearAgoChangePercent { get; set; }
    #endregion

    #region ICloneable Implementation
    /// <summary>
    /// The clone shares the Symbol object with this instance.
    /// </summary>
    public object Clone()
    {
      return new RecentEarning()
      {
        Id = this.Id,
        Symbol = this.Symbol,
        Period = this.Period,
        FiscalPeriod = this.FiscalPeriod,
        FiscalEndDate = this.FiscalEndDate,
        EpsReportDate = this.EpsReportDate,
        AnnounceTime = this.AnnounceTime,
        ActualEps = this.ActualEps,
        ConsensusEps = this.ConsensusEps,
        EpsSurpriseDollar = this.EpsSurpriseDollar,
        NumberOfEstimates = this.NumberOfEstimates,
        YearAgo = this.YearAgo,
        YearAgoChangePercent = this.YearAgoChangePercent,
      };
    }
    #endregion ICloneable Implementation

    #region Interfaces.IConvertableToCorpAction

    public CorpAction ToCorpAction(CorpActionTypes type)
    {
      var description = new StringBuilder();
      // Builds "fiscalPeriod: X; actualEps: Y; " with localized labels, ending in a separator.
      description.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "fiscalPeriod"), FiscalPeriod);
      description.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "actualEps"), ActualEps);

      // Symbols gets the display name text, or null when Symbol is null.
      return new CorpAction
      {
        Date = EpsReportDate,
        Type = type,
        Symbol = Symbol,
        Symbols = Symbol?.DisplayName,
        Description = description.ToString(),
        LinkToAction = this,
      };
    }
    #endregion

    #region Methods

    /// <summary>
    /// Swaps in the provider's symbol found by unique name; a null provider or a failed lookup
    /// keeps the current one.
    /// </summary>
    public void UpdateSymbolProperties(Interfaces.ISymbolProvider symbolProvider)
    {
      // A null provider gives null without a lookup, and a null Symbol passes a null name to the
      // provider.
      var symbolItem = symbolProvider?.GetSymbolOrNull(Symbol?.UniqueName);
      if (symbolItem != null)
        Symbol = symbolItem;
    }

    #endregion
  }
}

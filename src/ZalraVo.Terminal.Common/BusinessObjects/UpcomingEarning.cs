/*
 * Represents an upcoming earnings report for a symbol and turns it into a corporate action entry.
 * Equality looks only at symbol, report date and id. Clone copies all six properties as
 * references. UpdateProperties replaces the symbol and currency with the providers' objects when
 * they are found by name.
 */
using System;
using WPFLocalizeExtension.Engine;
using System.Text;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class UpcomingEarning : ICloneable, IEquatable<UpcomingEarning>, Interfaces.IConvertableToCorpAction
  {
    #region Properties

    public Symbol Symbol { get; set; }
    public string Name { get; set; }
    public string SymbolRegion { get; set; }
    public Currency SymbolCurrency { get; set; }
    public DateTime? ReportDate { get; set; }
    public string Id { get; set; }
    #endregion

    public UpcomingEarning()
    {
    }

    #region Overrides
    /// <summary>
    /// Name, region and currency take no part, so two entries that differ only in those are equal.
    /// </summary>
    public bool Equals(UpcomingEarning other)
    {
      if(Object.ReferenceEquals(other, this))
        return true;

      if (other == null)
        return false;

      if (Symbol != other.Symbol)
        return false;

      if (ReportDate != other.ReportDate)
        return false;

      if (Id != other.Id)
        return false;

      return true;
    }
    #endregion Overrides

    #region ICloneable Implementation
    public object Clone()
    {
      var item = new UpcomingEarning()
      {
        Symbol = this.Symbol,
        Name = this.Name,
        SymbolRegion = this.SymbolRegion,
        SymbolCurrency = this.SymbolCurrency,
        ReportDate = this.ReportDate,
        Id = this.Id,
      };

      return item;
    }
    #endregion ICloneable Implementation

    #region Interfaces.IConvertableToCorpAction

    public CorpAction ToCorpAction(CorpActionTypes type)
    {
      var description = new StringBuilder();
      // Builds "name: X; region: Y; " with localized labels, keeping the trailing separator.
      description.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "name"), Name);
      description.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "region"), SymbolRegion);

      // Symbols and Assets become null when the symbol or currency is missing; LinkToAction points
      // back to this entry.
      return new CorpAction
      {
        Date = ReportDate,
        Type = type,
        Symbol = Symbol,
        Symbols = Symbol?.DisplayName, 
        Assets = SymbolCurrency?.Name, 
        Description = description.ToString(),
        LinkToAction = this,
      };
    }
    #endregion 

    #region Methods

    public void UpdateProperties(Interfaces.ISymbolProvider symbolProvider, Interfaces.ICurrencyProvider currencyProvider)
    {
      if (symbolProvider != null)
      {
        // Looks the symbol up by unique name; a null symbol passes null to the provider, and a
        // miss keeps the current object.
        var symbolItem = symbolProvider.GetSymbolOrNull(Symbol?.UniqueName);
        if (symbolItem != null)
          Symbol = symbolItem;
      }

      if (currencyProvider != null)
      {
        var symbolCurrencyItem = currencyProvider.GetCurrencyOrNull(SymbolCurrency?.Name);
        if (symbolCurrencyItem != null)
          SymbolCurrency = symbolCurrencyItem;
      }
    }

    #endregion
  }
}

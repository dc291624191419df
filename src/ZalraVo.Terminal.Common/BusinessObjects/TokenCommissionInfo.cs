/*
 * Holds the token commission settings (enabled flag, currency, its precision and an optional
 * discount) and updates all of them as one group, reporting whether any of them changed.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TokenCommissionInfo
  {
    public bool IsTokenCommissionEnabled { get; set; }

    /// <summary>
    /// It starts as an empty string, not null, so an update with a null currency counts as a
    /// change.
    /// </summary>
    public string TokenCommissionCurrency { get; set; } = string.Empty;
    public int TokenCommissionCurrencyPrecision { get; set; }
    public double? TokenCommissionCurrencyDiscount { get; set; }

    public TokenCommissionInfo()
    {
    }

    public TokenCommissionInfo(TokenCommissionInfo otherInfo)
    {
      // otherInfo must be non-null; the change result is ignored here.
      Update(otherInfo);
    }

    public bool Update(bool isTokenCommissionEnabled, string tokenCommissionCurrency, int tokenCommissionCurrencyPrecision, double? tokenCommissionCurrencyDiscount)
    {
      // One differing field is enough to overwrite all four and return true; equal values leave
      // the object untouched and return false, and a null discount equals a null discount.
      if (IsTokenCommissionEnabled != isTokenCommissionEnabled ||
          TokenCommissionCurrency != tokenCommissionCurrency ||
          TokenCommissionCurrencyPrecision != tokenCommissionCurrencyPrecision ||
          TokenCommissionCurrencyDiscount != tokenCommissionCurrencyDiscount)
      {
        IsTokenCommissionEnabled = isTokenCommissionEnabled;
        TokenCommissionCurrency = tokenCommissionCurrency;
        TokenCommissionCurrencyPrecision = tokenCommissionCurrencyPrecision;
        TokenCommissionCurrencyDiscount = tokenCommissionCurrencyDiscount;

        return true;
      }

      return false;
    }

    public bool Update(TokenCommissionInfo otherInfo)
    {
      return Update(otherInfo.IsTokenCommissionEnabled, otherInfo.TokenCommissionCurrency, otherInfo.TokenCommissionCurrencyPrecision, otherInfo.TokenCommissionCurrencyDiscount);
    }
  }
}

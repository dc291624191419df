/*
 * Adds a session status to a time range, with a localized status label and an hour-and-minute text
 * form.
 */
using System;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TimeRangeExt : TimeRange
  {
    public SymbolSessionStatus SessionStatus { get; set; }
    public TimeRangeExt(TimeSpan start, TimeSpan end) : base(start, end)
    {
    }
    public string StatusStr
    {
      get
      {
        // The text of the status value's ExtraDescription attribute serves as the key into the
        // Strings resource.
        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", this.SessionStatus.GetAttributeOfType<ExtraDescriptionAttribute>().Description);
      }
    }

    public override string ToString()
    {
      return $"{DateTimeExtensions.ToString_hh_mm(Start)} - {DateTimeExtensions.ToString_hh_mm(End)}";
    }
  }
}

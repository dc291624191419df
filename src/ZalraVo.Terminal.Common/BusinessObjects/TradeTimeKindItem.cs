/*
 * Pairs a trade time kind with the text shown for it.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TradeTimeKindItem
  {
    public TradeTimeKind TimeKind { get; set; }
    public string DisplayString { get; set; }

    public TradeTimeKindItem()
    { }
  }
}

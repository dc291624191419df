/*
 * Holds one name and value pair shown as a tooltip line.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class ToolTipRow
  {
    public string RowName { get; set; }
    public string RowValue { get; set; }

    public ToolTipRow() { }
  }
}

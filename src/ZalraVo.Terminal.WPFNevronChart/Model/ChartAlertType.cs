/*
 * Alert kinds; Other is 0, the default, and lacks a Description.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum ChartAlertType { Other, [Description("AlertType_Quotes")]Quotes, [Description("AlertType_ChartIndicatorChange")]ChartIndicatorChange }
}

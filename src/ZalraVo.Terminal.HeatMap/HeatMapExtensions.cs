/*
 * Hit-tests the heat map's item containers against a pointer position and returns the view model
 * of the first panel under it.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.HeatMap.ViewModels;

namespace ZalraVo.Terminal.HeatMap
{
    public static class HeatMapExtensions
    {
        public static SymbolPanelViewModel GetSymbolPanelByMousePosition(this HeatMap heatmap, GetPosition pos)
        {
            // The result is null when no containers exist or none reports the pointer over it.
            var symbolsHeatMap = heatmap.heatMapItems.FindVisualChildren<ContentPresenter>();
            if (symbolsHeatMap != null && symbolsHeatMap.Count > 0)
            {
                foreach (var element in symbolsHeatMap)
                {
                    if (element != null && element.IsMouseOverPanel(pos))
                    {
                        return element.Content as SymbolPanelViewModel;
                    }
                }
            }

            return null;
        }
    }
}

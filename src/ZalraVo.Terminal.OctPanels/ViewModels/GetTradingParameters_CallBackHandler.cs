/*
 * Defines a callback type that takes a symbol name and may return an OctTemplate or null.
 */
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;

namespace ZalraVo.Terminal.OctPanels.ViewModels
{
    public delegate OctTemplate? GetTradingParametersCallBackHandler(string symbolName);
}

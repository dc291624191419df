/*
 * Hit-tests the panel presenters under the items control against a mouse-position callback and
 * returns the first visible panel view model under the pointer, or null when none matches.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels;
using ZalraVo.Terminal.OctPanels.Views;

namespace ZalraVo.Terminal.OctPanels
{
    public static class OctPanelsExtensions
    {
        public static OctViewModel GetSymbolPanelByMousePosition(this Views.OctPanels octPanels, GetPosition pos)
        {
            List<ContentPresenter>? panelPresenters = octPanels.OctItems.FindVisualChildren<ContentPresenter>();
            if (panelPresenters != null && panelPresenters.Count > 0)
            {
                foreach (var cp in panelPresenters)
                {
                    if (cp != null && cp.IsMouseOverPanel(pos))
                    {
                        var panelPresenterContent = cp.Content;
                        // A presenter whose content is not a panel view model, or whose panel is
                        // hidden, is skipped and the search goes on to the next presenter.
                        if (panelPresenterContent is OctViewModel octPanel && octPanel.IsVisible)
                            return octPanel;
                    }
                }
            }

            return null;
        }
    }

}

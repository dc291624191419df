/*
 * Reports whether the trades view hosted in a floating tool window has IsMyTrades set. Only the
 * second bound value is used, read as a PaneToolWindow. GetTnsViewModelByPaneToolWindow picks one
 * ContentPane inside it and returns the TnSViewModel of its TnSView, and Convert returns false
 * whenever no such view model is found.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog.Converters
{
    public class TnsToolWindowToIsMyTradeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var tnsVm = GetTnsViewModelByPaneToolWindow(values[1] as PaneToolWindow);

            if (tnsVm != null)
                return tnsVm.IsMyTrades;
            else
                return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException($"{nameof(TnsToolWindowToIsMyTradeConverter)} can only be used OneWay.");
        }

        public static TnSViewModel GetTnsViewModelByPaneToolWindow(PaneToolWindow ptw)
        {
            if (ptw != null)
            {
                ContentPane activeContentPane = null;
                // Try to find active content pane
                var cps = ptw.FindVisualChildren<ContentPane>();

                // A single pane is taken even if it is not active. With several, the first that is
                // active, focused or holds keyboard focus wins, and with none the result stays
                // null.
                if (cps.Count == 1)
                {
                    activeContentPane = cps[0];
                }
                else
                {
                    foreach (var pane in cps)
                    {
                        if (pane.IsActivePane || pane.IsFocused || pane.IsKeyboardFocusWithin)
                        {
                            activeContentPane = pane;
                            break;
                        }
                    }
                }

                if (activeContentPane != null)
                {
                    // Panes holding other content, or a TnSView whose DataContext is not a
                    // TnSViewModel, give null.
                    if (activeContentPane.Content is TnSView tnsView)
                    {
                        return tnsView.DataContext as TnSViewModel;
                    }
                }
            }
            return null;
        }
    }
}

/*
 * A WPF control for level 2 rows. Its bid and ask tooltip handlers pass the hovered row's
 * Level2Item to subscribers through one shared event. They pass null instead when that side of the
 * row is already selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.OrderDialog;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for Level2Control.xaml
    /// </summary>
    public partial class Level2Control : UserControl
    {
        /// <summary>
        /// The empty delegate lets Invoke run even when nothing has subscribed.
        /// </summary>
        public event Action<Level2Item> OnL2TooltipForSelectedItemOpening = delegate { };

        public Level2Control()
        {
            this.InitializeComponent();
        }

        private void BidBorder_OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (sender is Button element)
            {
                if (element.DataContext is Level2Item item)
                {
                    // A row whose bid side is selected is sent as null, so subscribers see no
                    // item.
                    item = item.IsBidSelected ? null : item;
                    this.OnL2TooltipForSelectedItemOpening.Invoke(item);
                }
            }
        }

        private void AskBorder_OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (sender is Button element)
            {
                if (element.DataContext is Level2Item item)
                {
                    // The ask handler follows the same rule using IsAskSelected.
                    item = item.IsAskSelected ? null : item;
                    this.OnL2TooltipForSelectedItemOpening.Invoke(item);
                }
            }
        }
    }
}

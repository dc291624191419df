/*
 * Two small shape dialog enums, one with four anchor corners and one with a left or right price
 * label marker side. Each defaults to its first member.
 */
using System.Runtime.CompilerServices;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels
{
    public enum AnchorCorner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    public enum PriceLabelMarker
    {
        Left,
        Right
    }
}

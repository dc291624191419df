/*
 * Lays out the top-left title strip of a chart in pixels: an optional trade-state icon first, then
 * an 8-pixel session-status square, then the title text, each pushed right by whatever comes
 * before it. Position picks the left margin: 6, or 21 plus a caller-given extra shift for
 * ShiftLeftTop. HideStatuses removes the gap kept for the status square. The class also owns the
 * title font and a shared near-aligned string format, and Dispose releases the font.
 */
using System;
using System.Drawing;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class ChartTitle : IDisposable
    {
        private const int _upperShift = 1;
        private const int _leftShift = 6;
        private const int _highLeftShift = 21;

        /// <summary>
        /// Side of the square trade-state icon, internal so callers can size the icon they draw at
        /// GetTradeStateIconLocationPoint.
        /// </summary>
        internal const int _tradeStateIconSize = 12;
        private const int _tradeStateIconUpperShift = 2;
        private const int _tradeStateIconShift1 = 0;
        private const int _tradeStateIconShift2 = 16;

        private const int _symbolSessionStatusSize = 8;
        private const int _symbolSessionStatusShift = 10;
        private const int _symbolSessionStatusUpperShift = 4;

        internal readonly Font TitleFont = new Font("Tahoma", 7);

        public ChartTitle()
        {
            Position = TitlePosition.LeftTop;
            IsVisible = true;
            HideStatuses = false;
        }

        public TitlePosition Position { get; set; }
        public bool IsVisible { get; set; }
        public bool HideStatuses { get; set; }

        /// <summary>
        /// Gap between the status square and the text; zero when statuses are hidden, so the text
        /// moves left into the square's place.
        /// </summary>
        private int SymbolSessionStatusShift
        {
            get
            {
                if (HideStatuses)
                    return 0;
                return _symbolSessionStatusShift;
            }
        }

        /// <summary>
        /// Example: LeftTop with the icon shown and statuses visible gives X = 6 + 10 + 16 = 32 and
        /// Y = 1. The LeftTop branch ignores oneMoreShift.
        /// </summary>
        internal Point GetTextLocationPoint(bool isShowTradeStateIcon = false, int oneMoreShift = 0)
        {
            switch (Position)
            {
                case TitlePosition.ShiftLeftTop : return new Point(_highLeftShift + SymbolSessionStatusShift + GetTradeStateIconShift2(isShowTradeStateIcon) + oneMoreShift, _upperShift);
                case TitlePosition.LeftTop :
                default : return new Point(_leftShift + SymbolSessionStatusShift + GetTradeStateIconShift2(isShowTradeStateIcon), _upperShift);
            }
        }

        internal Point GetSymbolSessionStatusLocationPoint(bool isShowTradeStateIcon = false, int oneMoreShift = 0)
        {
            switch (Position)
            {
                case TitlePosition.ShiftLeftTop: return new Point(_highLeftShift + GetTradeStateIconShift2(isShowTradeStateIcon) + oneMoreShift, _symbolSessionStatusUpperShift);
                case TitlePosition.LeftTop:
                default: return new Point(_leftShift + GetTradeStateIconShift2(isShowTradeStateIcon), _symbolSessionStatusUpperShift);
            }
        }

        internal Rectangle GetSymbolSessionStatusRectangle(bool isShowTradeStateIcon = false, int oneMoreShift = 0)
        {
            return new Rectangle(GetSymbolSessionStatusLocationPoint(isShowTradeStateIcon, oneMoreShift), new Size(_symbolSessionStatusSize, _symbolSessionStatusSize));
        }

        /// <summary>
        /// With the icon shown, the rectangle spans from the icon's top-left corner to the session
        /// square's bottom-right, e.g. for LeftTop from (6,2) to (30,12); otherwise it is only the
        /// session square.
        /// </summary>
        internal Rectangle GetSymbolStatusRectangle(bool isShowTradeStateIcon = false, int oneMoreShift = 0)
        {
            var sessionStatus = GetSymbolSessionStatusRectangle(isShowTradeStateIcon, oneMoreShift);
            if (!isShowTradeStateIcon)
                return sessionStatus;

            var firstPt = GetTradeStateIconLocationPoint(oneMoreShift);
            return Rectangle.FromLTRB(firstPt.X, firstPt.Y, sessionStatus.Right, sessionStatus.Bottom);
        }

        /// <summary>
        /// Room taken by the trade-state icon: 16 pixels when it is shown, which places later items
        /// after the 12-pixel icon.
        /// </summary>
        private int GetTradeStateIconShift2(bool isShowTradeStateIcon)
        {
            if (!isShowTradeStateIcon)
                return 0;
            else return _tradeStateIconShift2;
        }

        internal Point GetTradeStateIconLocationPoint(int oneMoreShift = 0)
        {
            switch (Position)
            {
                case TitlePosition.ShiftLeftTop: return new Point(_highLeftShift + oneMoreShift, _tradeStateIconUpperShift);
                case TitlePosition.LeftTop:
                default: return new Point(_leftShift + oneMoreShift, _tradeStateIconUpperShift);
            }
        }

        internal static readonly StringFormat _stringFormat = new StringFormat
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Near
        };

        public void Dispose()
        {
            TitleFont.Dispose();
        }
    }
}

using System.Drawing;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// A wait animation (an animated bitmap) drawn at one of the grid's corners or its centre
    /// while Visible. Each draw shows the frame that is due.
    /// </summary>
    public class WaitAnimatedImg
    {
        private Bitmap _bitmap;
        private bool _isAnimating;
        // The control repaints on its own timer while the animation runs, so a frame change needs
        // no handling here.
        private readonly System.EventHandler _onFrameChanged = (s, e) => { };

        public WaitAnimatedImg(Bitmap bitmap, ContentAlignment alignment)
        {
            _bitmap = bitmap;
            Alignment = alignment;
        }

        public ContentAlignment Alignment { get; set; }

        public bool Visible { get; set; }

        public void Draw(Graphics g, Rectangle gridRect, Size ctrlSize)
        {
            if (!Visible || _bitmap == null)
                return;
            if (!_isAnimating && ImageAnimator.CanAnimate(_bitmap))
            {
                ImageAnimator.Animate(_bitmap, _onFrameChanged);
                _isAnimating = true;
            }
            if (_isAnimating)
                ImageAnimator.UpdateFrames(_bitmap);

            // The grid may reach past the control; the image stays within both.
            Rectangle area = Rectangle.Intersect(gridRect, new Rectangle(Point.Empty, ctrlSize));
            int x, y;
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    x = area.Left;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = area.Right - _bitmap.Width;
                    break;
                default:
                    x = area.Left + (area.Width - _bitmap.Width) / 2;
                    break;
            }
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    y = area.Top;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = area.Bottom - _bitmap.Height;
                    break;
                default:
                    y = area.Top + (area.Height - _bitmap.Height) / 2;
                    break;
            }
            g.DrawImage(_bitmap, x, y, _bitmap.Width, _bitmap.Height);
        }

        /// <summary>
        /// Stops the animation and hides the image.
        /// </summary>
        public void Clear()
        {
            if (_isAnimating)
                ImageAnimator.StopAnimate(_bitmap, _onFrameChanged);
            _isAnimating = false;
            Visible = false;
        }
    }
}

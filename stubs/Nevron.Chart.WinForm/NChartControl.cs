// Stand-in for Nevron Chart, which no registry serves: the WinForms chart control; it holds the panels and their charts and, when it paints, hands each panel's paint callbacks the device graphics (it draws no series or axes itself). It also renders itself to bitmaps and image files.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Nevron.Dom;
using Nevron.GraphicsCore;

namespace Nevron.Chart.WinForm
{
    public class NChartControl : Control
    {
        public NChartControl()
        {
            Charts = new NChartCollection(Panels);
            View = new NControlView(this);
            ImageExporter = new NImageExporter(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public NPanelCollection Panels { get; } = new NPanelCollection();

        public NChartCollection Charts { get; }

        public NControlView View { get; }

        public NSettings Settings { get; } = new NSettings();

        public NDocument Document { get; } = new NDocument();

        public NImageExporter ImageExporter { get; }

        public NBackgroundStyle BackgroundStyle { get; } = new NBackgroundStyle();

        public Collection<object> Legends { get; } = new Collection<object>();

        public Collection<object> Labels { get; } = new Collection<object>();

        [DefaultValue(false)]
        public bool AutoRefresh { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Keys[] InputKeys { get; set; } = new Keys[0];

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Only a solid, non-empty colour fill clears the background here; a hatch or other
            // fill style, or no style, falls back to the control's ordinary background painting,
            // whereas Nevron renders any background fill style itself.
            if (BackgroundStyle.FillStyle is NColorFillStyle fill && !fill.Color.IsEmpty)
                e.Graphics.Clear(fill.Color);
            else
                base.OnPaintBackground(e);
        }

        // Every visible panel gets its paint callback, then every chart its overlay callback,
        // while the document is locked.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var graphics = e.Graphics;
            graphics.SmoothingMode = Settings.ShapeRenderingMode == ShapeRenderingMode.HighQuality ? SmoothingMode.AntiAlias : SmoothingMode.HighSpeed;
            graphics.TextRenderingHint = Settings.TextRenderingHint;
            var args = new NPanelPaintEventArgs(new NGraphics(graphics));
            Document.Lock();
            try
            {
                foreach (var panel in Panels)
                {
                    if (!panel.Visible || panel.PaintCallback == null)
                        continue;
                    // Nothing is drawn between these two calls in this stub, so both callbacks see
                    // the same untouched surface; in Nevron the panel's own content is painted
                    // after OnBeforePaint and before OnAfterPaint.
                    panel.PaintCallback.OnBeforePaint(panel, args);
                    panel.PaintCallback.OnAfterPaint(panel, args);
                }
                foreach (var panel in Panels)
                {
                    if (panel is NChart chart && chart.Visible && chart.OverlayPaintCallback != null)
                    {
                        chart.OverlayPaintCallback.OnBeforePaint(chart, args);
                        chart.OverlayPaintCallback.OnAfterPaint(chart, args);
                    }
                }
            }
            finally
            {
                Document.Unlock();
            }
        }
    }

    public class NSettings
    {
        public ShapeRenderingMode ShapeRenderingMode { get; set; } = ShapeRenderingMode.HighQuality;

        public TextRenderingHint TextRenderingHint { get; set; } = TextRenderingHint.SystemDefault;
    }

    public class NBackgroundStyle
    {
        public NFillStyle FillStyle { get; set; }

        public NFrameStyle FrameStyle { get; set; } = new NStandardFrameStyle();
    }

    public interface INMouseService
    {
        Cursor DefaultCursor { get; set; }
    }

    // The control's view: its services and its invalidation.
    public class NControlView
    {
        private readonly NMouseService _mouseService;
        private readonly Control _control;

        internal NControlView(Control control)
        {
            _control = control;
            _mouseService = new NMouseService(control);
        }

        public object GetServiceOfType(Type serviceType)
        {
            return serviceType.IsInstanceOfType(_mouseService) ? _mouseService : null;
        }

        public void Invalidate()
        {
            _control.Invalidate();
        }

        // With immediate set the control repaints before this returns.
        public void Invalidate(bool immediate)
        {
            if (immediate)
                _control.Refresh();
            else
                _control.Invalidate();
        }

        // The cursor the control shows when no tool sets another.
        private class NMouseService : INMouseService
        {
            private readonly Control _control;

            public NMouseService(Control control)
            {
                _control = control;
            }

            public Cursor DefaultCursor
            {
                get { return _control.Cursor; }
                set { _control.Cursor = value; }
            }
        }
    }

    public class NImageExporter
    {
        private readonly Control _control;

        internal NImageExporter(Control control)
        {
            _control = control;
        }

        // The control's current size.
        public Size DefaultImageSize => _control.ClientSize;

        public void RenderToBitmap(Bitmap bitmap)
        {
            _control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        public void SaveToFile(string fileName, INImageFormat format)
        {
            var size = DefaultImageSize;
            using (var bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height)))
            {
                RenderToBitmap(bitmap);
                bitmap.Save(fileName, format.ImageFormat);
            }
        }
    }
}

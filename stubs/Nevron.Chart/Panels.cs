// Stand-in for Nevron Chart, which no registry serves: panels and charts with their position, size, walls, axes, series and paint callbacks; the control calls the callbacks when it paints.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
    public interface INPaintCallback
    {
        void OnBeforePaint(NPanel panel, NPanelPaintEventArgs eventArgs);

        void OnAfterPaint(NPanel panel, NPanelPaintEventArgs eventArgs);
    }

    // The device graphics that the panels are painted on.
    public class NGraphics
    {
        public NGraphics(Graphics deviceGraphics)
        {
            DeviceGraphics = deviceGraphics;
        }

        public Graphics DeviceGraphics { get; }
    }

    public class NPanelPaintEventArgs
    {
        public NPanelPaintEventArgs(NGraphics graphics)
        {
            Graphics = graphics;
        }

        public NGraphics Graphics { get; }
    }

    public class NPanel
    {
        public NPointL Location { get; set; } = new NPointL(0, 0);

        public NSizeL Size { get; set; } = new NSizeL(0, 0);

        public bool Visible { get; set; } = true;

        public INPaintCallback PaintCallback { get; set; }
    }

    public class NChartWall
    {
        public NFillStyle FillStyle { get; set; }
    }

    public class NChart : NPanel
    {
        private readonly Dictionary<StandardAxis, NAxis> _axes = new Dictionary<StandardAxis, NAxis>();
        private readonly Dictionary<ChartWallType, NChartWall> _walls = new Dictionary<ChartWallType, NChartWall>();

        public NSeriesCollection Series { get; } = new NSeriesCollection();

        public BoundsMode BoundsMode { get; set; }

        public NMarginsL Margins { get; set; } = new NMarginsL(0, 0, 0, 0);

        public INPaintCallback OverlayPaintCallback { get; set; }

        public NAxis Axis(StandardAxis axis)
        {
            if (!_axes.TryGetValue(axis, out var result))
                _axes[axis] = result = new NAxis { Visible = axis == StandardAxis.PrimaryX || axis == StandardAxis.PrimaryY };
            return result;
        }

        public NChartWall Wall(ChartWallType wall)
        {
            if (!_walls.TryGetValue(wall, out var result))
                _walls[wall] = result = new NChartWall();
            return result;
        }
    }

    public class NCartesianChart : NChart
    {
        public NMarginsL MinDockZoneMargins { get; set; } = new NMarginsL(0, 0, 0, 0);

        public NMarginsL MaxDockZoneMargins { get; set; } = new NMarginsL(0, 0, 0, 0);
    }

    public class NPanelCollection : Collection<NPanel>
    {
    }

    // The charts among a control's panels.
    public class NChartCollection
    {
        private readonly NPanelCollection _panels;

        public NChartCollection(NPanelCollection panels)
        {
            _panels = panels;
        }

        public int Count => _panels.OfType<NChart>().Count();

        public NChart this[int index] => _panels.OfType<NChart>().ElementAt(index);

        public void Clear()
        {
            foreach (var chart in _panels.OfType<NChart>().ToList())
                _panels.Remove(chart);
        }
    }

    // Series of any kind, also those the program reaches through its own interfaces.
    public class NSeriesCollection : Collection<object>
    {
    }
}

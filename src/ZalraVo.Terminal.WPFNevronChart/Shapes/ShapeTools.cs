/*
 * Holds snapshots of a shape's time, value and screen points taken before an edit starts, and
 * picks the handle that the cursor is nearest to. Each array setter makes its own copy of the
 * array and ignores null or too-short input, so the previous snapshot is kept in that case.
 * SetActivePt must be called after the arrays are filled; until then it returns early and leaves
 * ActivePt unchanged. Each derived class for a shape kind gives its own list of candidate handles,
 * and the index of the closest one becomes ActivePt. Distances are compared squared, which orders
 * them the same way as real distances without needing a square root.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.Common;
using System.Windows.Forms;
using ZalraVo.Terminal.WPFNevronChart.Shapes;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class TrendLineStateBeforeEdit
    {
        /// <summary>
        /// Protected so that the derived shape states can read the snapshot directly in their own
        /// handle search.
        /// </summary>
        protected DateTime[] _time;
        protected double[] _value;
        protected Point[] _arViewMainLine;
        private Point[] _arViewSecondLine;

        internal DateTime[] Time
        {
            get => _time;
            set
            {
                // Rejects null or arrays with fewer than two entries without changing the stored
                // array, because every shape needs at least two anchor points.
                if (value == null || value.Length < 2)
                    return;
                _time = new DateTime[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _time[i] = value[i];
            }
        }

        internal double[] Value
        {
            get => _value;
            set
            {
                if (value == null || value.Length < 2)
                    return;
                _value = new double[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _value[i] = value[i];
            }
        }

        internal Point[] ArViewMainLine
        {
            get => _arViewMainLine;
            set
            {
                if (value == null || value.Length < 2)
                    return;
                _arViewMainLine = new Point[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _arViewMainLine[i] = value[i];
            }
        }

        internal Point[] ArViewSecondLine
        {
            get => _arViewSecondLine;
            set
            {
                if (value == null || value.Length < 2)
                    return;
                _arViewSecondLine = new Point[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _arViewSecondLine[i] = value[i];
            }
        }

        internal int ActivePt
        {
            get; set;
        }

        internal virtual void SetActivePt(Point pt)
        {
            // Returns early when the snapshot is incomplete, so ActivePt keeps its previous value.
            if (_time == null || _time.Length < 2 || _value == null || _value.Length < 2 || _arViewMainLine == null || _arViewMainLine.Length < 2)
                return;
            // Uses integer division, so the midpoint is truncated. For example, (0,0) and (9,0)
            // give (4,0).
            Point middlePt = new Point((_arViewMainLine[0].X + (_arViewMainLine[1].X - _arViewMainLine[0].X) / 2),
                                  (_arViewMainLine[0].Y + (_arViewMainLine[1].Y - _arViewMainLine[0].Y) / 2));
            var rez1 = Math.Pow((pt.X - _arViewMainLine[0].X), 2) + Math.Pow((pt.Y - _arViewMainLine[0].Y), 2);
            var rez2 = Math.Pow((pt.X - _arViewMainLine[1].X), 2) + Math.Pow((pt.Y - _arViewMainLine[1].Y), 2);
            var rez3 = Math.Pow((pt.X - middlePt.X), 2) + Math.Pow((pt.Y - middlePt.Y), 2);
            // The result is 0 for the first endpoint, 1 for the second and 2 for the midpoint,
            // which means moving the whole line. For example, a line from (0,0) to (10,0) with the
            // cursor at (1,0) gives 1, 81 and 16, so the result is 0. When both ends are the same
            // distance away, the second branch is taken.
            if (rez1 < rez2)
                ActivePt = rez1 < rez3 ? 0 : 2;
            else
                ActivePt = rez2 < rez3 ? 1 : 2;
        }
    }

    public class RectangleStateBeforeEdit : TrendLineStateBeforeEdit
    {
        internal override void SetActivePt(Point pt)
        {
            if (_time == null || _time.Length < 2 || _value == null || _value.Length < 2 || _arViewMainLine == null || _arViewMainLine.Length < 2)
                return;
            Point middlePt = new Point((_arViewMainLine[0].X + (_arViewMainLine[1].X - _arViewMainLine[0].X) / 2),
                                  (_arViewMainLine[0].Y + (_arViewMainLine[1].Y - _arViewMainLine[0].Y) / 2));
            // There are five handles: the two diagonal corners (0 and 1), the centre (2), and the
            // two other corners built by mixing their coordinates: (x1,y0) is 3 and (x0,y1) is 4.
            var rezults = new double[5];
            rezults[0] = Math.Pow((pt.X - _arViewMainLine[0].X), 2) + Math.Pow((pt.Y - _arViewMainLine[0].Y), 2);
            rezults[1] = Math.Pow((pt.X - _arViewMainLine[1].X), 2) + Math.Pow((pt.Y - _arViewMainLine[1].Y), 2);
            rezults[2] = Math.Pow((pt.X - middlePt.X), 2) + Math.Pow((pt.Y - middlePt.Y), 2);
            rezults[3] = Math.Pow((pt.X - _arViewMainLine[1].X), 2) + Math.Pow((pt.Y - _arViewMainLine[0].Y), 2);
            rezults[4] = Math.Pow((pt.X - _arViewMainLine[0].X), 2) + Math.Pow((pt.Y - _arViewMainLine[1].Y), 2);
            // When distances are tied, IndexOf returns the first minimum, so lower-numbered
            // handles win.
            ActivePt = Array.IndexOf(rezults, rezults.Min());
        }
    }

    public class TriangleStateBeforeEdit : TrendLineStateBeforeEdit
    {
        internal override void SetActivePt(Point pt)
        {
            // A triangle needs three points in every array, and each vertex is its own handle.
            if (_time == null || _time.Length < 3 || _value == null || _value.Length < 3 || _arViewMainLine == null || _arViewMainLine.Length < 3)
                return;
            var rezults = new double[_arViewMainLine.Length];
            for (int i = 0; i < _arViewMainLine.Length; i++)
                rezults[i] = Math.Pow((pt.X - _arViewMainLine[i].X), 2) + Math.Pow((pt.Y - _arViewMainLine[i].Y), 2);
            ActivePt = Array.IndexOf(rezults, rezults.Min());
        }
    }

    public class AndrewsPitchforkStateBeforeEdit : TrendLineStateBeforeEdit
    {
        private Point[] _arViewThirdLine;

        #region Props
        internal Point[] ArViewThirdLine
        {
            get => _arViewThirdLine;
            set
            {
                if (value == null || value.Length < 2)
                    return;
                _arViewThirdLine = new Point[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _arViewThirdLine[i] = value[i];
            }
        }
        #endregion

        internal override void SetActivePt(Point pt)
        {
            if (_time == null || _time.Length < 3 || _value == null || _value.Length < 3 || _arViewMainLine == null || _arViewMainLine.Length < 3 ||
                ArViewSecondLine == null || ArViewSecondLine.Length < 3 || ArViewThirdLine == null || ArViewThirdLine.Length < 3)
                return;
            // The handles are the start points of the three lines (0 to 2) and the second point of
            // the main line (3).
            var arPt = new Point[4];
            arPt[0] = ArViewMainLine[0];
            arPt[1] = ArViewSecondLine[0];
            arPt[2] = ArViewThirdLine[0];
            arPt[3] = ArViewMainLine[1];
            var rezults = new double[arPt.Length];
            for (int i = 0; i < arPt.Length; i++)
                rezults[i] = Math.Pow((pt.X - arPt[i].X), 2) + Math.Pow((pt.Y - arPt[i].Y), 2);
            ActivePt = Array.IndexOf(rezults, rezults.Min());
            // The limit applies to the squared distance, so the cursor must be within about 3.16
            // pixels of a handle. Otherwise -1 means no handle is active.
            if (rezults[ActivePt] > 10)
                ActivePt = -1;
        }
    }

    public class FibonacciExpansionStateBeforeEdit : TrendLineStateBeforeEdit
    {
        internal override void SetActivePt(Point pt)
        {
            if (_time == null || _time.Length < 3 || _value == null || _value.Length < 3 || _arViewMainLine == null || _arViewMainLine.Length < 3)
                return;
            // Indices 0 to 2 are the three anchor points and index 3 is the midpoint of the first
            // two.
            var rezults = new double[4];
            Point middlePt = new Point((_arViewMainLine[0].X + (_arViewMainLine[1].X - _arViewMainLine[0].X) / 2),
                                  (_arViewMainLine[0].Y + (_arViewMainLine[1].Y - _arViewMainLine[0].Y) / 2));
            for (int i = 0; i < _arViewMainLine.Length; i++)
                rezults[i] = Math.Pow((pt.X - _arViewMainLine[i].X), 2) + Math.Pow((pt.Y - _arViewMainLine[i].Y), 2);
            rezults[3] = Math.Pow((pt.X - middlePt.X), 2) + Math.Pow((pt.Y - middlePt.Y), 2);
            ActivePt = Array.IndexOf(rezults, rezults.Min());
        }
    }
}

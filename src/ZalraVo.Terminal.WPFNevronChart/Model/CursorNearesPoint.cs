/*
 * Tracks the id of a chart point near the cursor and its scaled position, raising Changed when the
 * id changes.
 */
using System;
using Nevron.GraphicsCore;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class CursorNearesPoint
    {
        private int _pointId;

        public event Action Changed;

        /// <summary>
        /// Negative ids mean no point; Reset stores -1.
        /// </summary>
        public bool IsFound => PointId >= 0;

        public int PointId
        {
            get => _pointId;
            private set
            {
                if (_pointId != value)
                {
                    _pointId = value;
                    // Fires only on an id change, so a new OutScalePt with the same id raises
                    // nothing.
                    Changed?.Invoke();
                }
            }
        }

        public NVector2DD OutScalePt { get; private set; }

        private static int ResetPtId = -1;

        public CursorNearesPoint()
        {
            Reset();
        }

        public void Update(int pointId, NVector2DD outScalePt)
        {
            // Set before PointId so Changed handlers read the new position.
            OutScalePt = outScalePt;
            PointId = pointId;
        }

        public void Reset()
        {
            PointId = ResetPtId;
            OutScalePt = new NVector2DD();
        }
    }
}

/*
 * Pairs a target chart window with a flag saying whether shapes use it. Copy returns a separate
 * instance, so cloned tables do not share entries.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class DrawablesWindowIdMapping
    {
        public int TargetWindowId { get; set; }
        public bool HasShapes { get; set; }

        public DrawablesWindowIdMapping(int targetWindowId, bool hasShapes)
        {
            TargetWindowId = targetWindowId;
            HasShapes = hasShapes;
        }

        public DrawablesWindowIdMapping Copy()
        {
            return new DrawablesWindowIdMapping(TargetWindowId, HasShapes);
        }
    }
}

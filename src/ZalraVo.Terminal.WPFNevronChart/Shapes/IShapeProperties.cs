/*
 * Contract for one shape option: whether the shape is drawn as background.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IShapeProperties
    {
        bool IsDrawAsBackground { get; set; }
    }
}

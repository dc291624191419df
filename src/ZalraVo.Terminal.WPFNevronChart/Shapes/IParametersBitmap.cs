/*
 * Contract for bitmap settings: a file path, a width and height, and X and Y offsets, all typed
 * uint so none can be negative.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersBitmap
    {
        string FilePath { get; set; }
        
        uint BitmapWidth { get; set; }
        
        uint BitmapHeight { get; set; }
        
        uint OffsetX {get; set; }
        
        uint OffsetY { get; set; }
    }
}

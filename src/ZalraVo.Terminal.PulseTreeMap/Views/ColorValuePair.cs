/*
 * Pairs a change value with the colour the gauge shows for it.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.PulseTreeMap.Views
{
    public class ColorValuePair
    {
        public double Value { get; set; }
        public Color Color { get; set; }
    }
}

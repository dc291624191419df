/*
 * Carries a WPF font family and one character together as a plain data object.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.Models
{
    public class SymbolObjectMessage
    {
        public FontFamily FontFamily { get; set; }
        public char Character { get; set; }
    }
}

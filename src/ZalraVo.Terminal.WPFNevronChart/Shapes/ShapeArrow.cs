/*
 * Arrow marker drawn as text: Code picks a character, shown in the Wingdings font, and copying
 * carries the style and code over from another arrow.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeArrow : ShapeText
    {
        private int _code;
        public override string ShapePropertiesKey
        {
            get
            {
                return @"shapeArrowProperties";
            }
        }
        public int Code
        {
            get { return _code; }
            // Setting Code replaces Text with the single character that has that numeric code.
            set
            {
                _code = value;
                Text = ((char)value).ToString();
            }
        }
        public ShapeArrow()
        {
            FontFamilyName = @"Wingdings";
            FontSize = 14f;
            DefaultName = "Arrow";
            Name = DefaultName;
            Description = @"";
            Color = System.Windows.Media.Colors.Red;
        }
        public ShapeArrow(ShapeBase shape)
            : this()
        {
            var sa = shape as ShapeArrow;
            if (sa != null)
            {
                Color = sa.Color;
                Width = sa.Width;
                Style = sa.Style;
                FontSize = sa.FontSize;
            }
        }
        /// <summary>
        /// A source that is not a ShapeArrow is ignored entirely, including the base fields.
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            var s = shape as ShapeArrow;
            if (s != null)
            {
                base.CopyFrom(shape);
                // Assigning through Code also rebuilds Text from the copied code.
                Code = s.Code;
                ActivePointPosition = s.ActivePointPosition;
            }
        }
    }
}

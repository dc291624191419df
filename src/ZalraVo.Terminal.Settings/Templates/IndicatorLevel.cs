/*
 * Stores one horizontal indicator level: value, name, color, line width, line style and an
 * optional window id. The constructor gives a black, one-pixel, solid line named "Level" at value
 * 0 with no window. Clone copies all six fields. Color and the numbers are values and the name is
 * an immutable string, so the copy can be edited without affecting the source.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorLevel : ICloneable
    {
        #region Public Properties

        [DataMember(Name = "Value")]
        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        [DataMember(Name = "Name")]
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        [DataMember(Name = "Color")]
        private Color _color;
        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
            }
        }

        [DataMember(Name = "Width")]
        private LineWidth _width;
        public LineWidth Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        [DataMember(Name = "Style")]
        private LineStyle _style;
        public LineStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        /// <summary>
        /// A null WindowId is kept as null; nothing here assigns a window in that case.
        /// </summary>
        [DataMember(Name = "WindowId")]
        private int? _windowId;
        public int? WindowId
        {
            get { return _windowId; }
            set { _windowId = value; }
        }
        #endregion

        #region Public methods
        public IndicatorLevel()
        {
            _name = "Level";
            _color = Colors.Black;
            _width = LineWidth.OnePixel;
            _style = LineStyle.Solid;
            _value = 0;
            _windowId = null;
        }

        public object Clone()
        {
            return new IndicatorLevel
            {
                _name = _name,
                _color = _color,
                _style = _style,
                _value = _value,
                _width = _width,
                _windowId = _windowId
            };
        }
        #endregion
    }
}

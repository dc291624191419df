/*
 * Stores how one indicator output line is drawn: id, name, set type, color, width, style, point
 * marker, marker size and window id. These are serialized. IsMarkerLine, DefaultType and ErrorCode
 * are plain auto-properties without DataMember, so they live only in memory. Clone copies both
 * groups, so a clone keeps the runtime flags that a saved and reloaded line would lose.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorLine : ICloneable
    {
        #region Constants

        private const MarkerSize DefaultMarkerSize = MarkerSize.Small;

        #endregion

        #region Public Properties

        [DataMember(Name = "Id")]
        private string _id;
        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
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

        [DataMember(Name = "Type")]
        private SetType _type;
        public SetType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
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
        /// The field is serialized under the name "Symbol", not "PointShape". Files use that key,
        /// so it must stay as it is.
        /// </summary>
        [DataMember(Name = "Symbol")]
        private PointMarker _pointShape;
        public PointMarker PointShape
        {
            get { return _pointShape; }
            set { _pointShape = value; }
        }

        [DataMember(Name = "MarkerSize")]
        private MarkerSize? _markerSize;
        /// <summary>
        /// A null stored size, for example from a file that has no MarkerSize entry, reads as
        /// DefaultMarkerSize (Small) and is written back.
        /// </summary>
        public MarkerSize MarkerSize
        {
            get
            {
                if (_markerSize == null)
                {
                    _markerSize = DefaultMarkerSize;
                }

                return (MarkerSize)_markerSize;
            }

            set { _markerSize = value; }
        }

        [DataMember(Name = "WindowId")]
        private int? _windowId;
        public int? WindowId
        {
            get { return _windowId; }
            set { _windowId = value; }
        }

        public bool IsMarkerLine { get; set; }

        public SetType DefaultType { get; set; }

        public AlgoPropertyErrorCode ErrorCode { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// A new line is a black, one-pixel, solid Line set named "Default Set" with a Bar marker
        /// of small size. It has no id and no window, its ErrorCode is NoPropertyError, and
        /// IsMarkerLine is false.
        /// </summary>
        public IndicatorLine()
        {
            _id = null;
            _name = "Default Set";
            _type = SetType.Line;
            _color = Colors.Black;
            _width = LineWidth.OnePixel;
            _style = LineStyle.Solid;
            _pointShape = PointMarker.Bar;
            _markerSize = MarkerSize.Small;
            _windowId = null;

            IsMarkerLine = false;
            DefaultType = SetType.Line;
            ErrorCode = AlgoPropertyErrorCode.NoPropertyError;
        }

        /// <summary>
        /// The copy keeps the nullable _markerSize exactly as stored, including null, rather than
        /// going through the getter that would fill in the default.
        /// </summary>
        public object Clone()
        {
            return new IndicatorLine
            {
                _id = _id,
                _name = _name,
                _color = _color,
                _style = _style,
                _pointShape = _pointShape,
                _type = _type,
                _width = _width,
                _markerSize = _markerSize,
                _windowId = _windowId,
                IsMarkerLine = IsMarkerLine,
                DefaultType = DefaultType,
                ErrorCode = ErrorCode
            };
        }
        #endregion
    }
}

/*
 * Data contract settings for UI controls. UIControlConfig holds a visibility flag, and GridConfig
 * adds auto-arrange, grid-line and column settings.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Xml;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class UIControlConfig : BaseConfig
    {
        [DataMember(Name = "IsVisible")]
        private bool _isVisible;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
            }
        }

        /// <summary>
        /// Controls are visible by default. Data contract deserialization does not run this
        /// constructor, so a missing member reads as false.
        /// </summary>
        public UIControlConfig()
        {
            _isVisible = true;
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class GridConfig : UIControlConfig
    {
        [DataMember(Name = "AutoArrange")]
        private bool _autoArrange;

        [DataMember(Name = "GridLines")]
        private bool _gridLines;

        [DataMember(Name = "Columns")]
        private ColumnsInfo _columns;

        public bool AutoArrange
        {
            get => _autoArrange;
            set
            {
                _autoArrange = value;
            }
        }

        public bool GridLines
        {
            get => _gridLines;
            set
            {
                _gridLines = value;
            }
        }

        public ColumnsInfo Columns
        {
            get => _columns;
            set
            {
                _columns = value;
            }
        }

        /// <summary>
        /// Auto-arrange and grid lines start on. Columns is not set here and stays null until
        /// assigned or deserialized.
        /// </summary>
        public GridConfig()
        {
            _autoArrange = true;
            _gridLines = true;
        }
    }
}

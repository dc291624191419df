using System;
using System.Runtime.Serialization;
using System.Windows.Controls;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// One grid column: its width and its auto-arrange width are stored as the text
    /// DataGridLength writes ("Auto", "125", "4*"), next to whether it is shown.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ColumnInfo
    {
        private static readonly DataGridLengthConverter _lengthConverter = new DataGridLengthConverter();

        [DataMember(Name = "Width")]
        private string _width;
        [DataMember(Name = "AutoArrangeWidth")]
        private string _autoArrangeWidth;
        [DataMember(Name = "IsVisible")]
        private bool _isVisible;

        public ColumnInfo(string width, string autoArrangeWidth, bool isVisible)
        {
            _width = width;
            _autoArrangeWidth = autoArrangeWidth;
            _isVisible = isVisible;
        }

        public string Width
        {
            get => _width;
            set => _width = value;
        }

        public string AutoArrangeWidth => _autoArrangeWidth;

        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        public DataGridLength ColumnWidth => ToLength(_width);

        public DataGridLength ColumnAutoArrangeWidth => ToLength(_autoArrangeWidth);

        /// <summary>
        /// A missing or unreadable width gives Auto.
        /// </summary>
        private static DataGridLength ToLength(string length)
        {
            try
            {
                return (DataGridLength)_lengthConverter.ConvertFromInvariantString(length);
            }
            catch (Exception)
            {
                return DataGridLength.Auto;
            }
        }
    }
}

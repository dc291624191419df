/*
 * Stores window and dialog layout choices as DataContract fields, several of them nullable so that
 * a missing value can be told apart from false. Many getters repair what they read: a dialog size
 * below its minimum snaps back to the default, and the field keeps the new value, so reading a
 * property can change what is later stored. LoadDefaults fills in missing window flags and always
 * resets the date-time format.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class WindowConfig : BaseConfig
    {
        /// <summary>
        /// The constructor sets this to false, but LoadDefaults turns a null here into true, so the
        /// two paths give different starting states.
        /// </summary>
        [DataMember(Name = "IsMaximized")]
        private bool? _isMaximized;
        [DataMember(Name = "Fullscreen")]
        private bool? _fullscreen;
        [DataMember(Name = "DateTimeFormat")]
        private string _dateTimeFormat;
        [DataMember(Name = "ShowMemoryUsage")]
        private bool _showMemoryUsage;
        [DataMember(Name = "ModifyOrderDialogWidth")]
        private double _modifyOrderDialogWidth;
        [DataMember(Name = "ModifyOrderDialogHeight")]
        private double _modifyOrderDialogHeight;
        [DataMember(Name = "ModifyOrderDialogLeft")]
        private double? _modifyOrderDialogLeft;
        [DataMember(Name = "ModifyOrderDialogTop")]
        private double? _modifyOrderDialogTop;
        [DataMember(Name = "NewOrderDialogWidth")]
        private double _newOrderDialogWidth;
        [DataMember(Name = "ShowIsinColumnInSymbolsDialog")]
        private bool _showIsinColumnInSymbolsDialog;
        [DataMember(Name = "ShowLastTradesInSymbolsDialog")]
        private bool? _showLastTradesInSymbolsDialog;

        public bool? IsMaximized
        {
            get { return _isMaximized; }
            set { _isMaximized = value; }
        }

        public bool? Fullscreen
        {
            get { return _fullscreen; }
            set { _fullscreen = value; }
        }

        public string DateTimeFormat
        {
            get { return _dateTimeFormat; }
            set { _dateTimeFormat = value; }
        }

        public bool ShowMemoryUsage
        {
            get { return _showMemoryUsage; }
            set { _showMemoryUsage = value; }
        }

        public static double ModifyOrderDialogDefaultWidth = 700;
        public static double ModifyOrderDialogMintWidth = 267;
        public double ModifyOrderDialogWidth
        {
            get
            {
                 // Below the minimum the default is stored: a width of 0, as in data without this
                 // member, reads as 700, while 300 stays 300.
                 if (_modifyOrderDialogWidth < ModifyOrderDialogMintWidth)
                    _modifyOrderDialogWidth = ModifyOrderDialogDefaultWidth;
                return _modifyOrderDialogWidth;
            }
            set { _modifyOrderDialogWidth = value; }
        }
        private static double ModifyOrderDialogDefaultHeight = 600;
        public static double ModifyOrderDialogMintHeight = 500;
        public double ModifyOrderDialogHeight
        {
            get
            {
                // Same rule with 500 and 600: a height of 450 reads as 600.
                if (_modifyOrderDialogHeight < ModifyOrderDialogMintHeight)
                    _modifyOrderDialogHeight = ModifyOrderDialogDefaultHeight;
                return _modifyOrderDialogHeight;
            }
            set { _modifyOrderDialogHeight = value; }
        }
        /// <summary>
        /// Null means no saved position; unlike the sizes, these values are passed through
        /// unchecked.
        /// </summary>
        public double? ModifyOrderDialogLeft
        {
            get
            {
                return _modifyOrderDialogLeft;
            }
            set { _modifyOrderDialogLeft = value; }
        }
        public double? ModifyOrderDialogTop
        {
            get
            {
                return _modifyOrderDialogTop;
            }
            set { _modifyOrderDialogTop = value; }
        }
        public static double NewOrderDialogDefaultWidth = 700;
        public static double NewOrderDialogMintWidth = 267;
        public double NewOrderDialogWidth
        {
            get
            {
                // Uses 267 and 700 as well, so a width of 200 reads as 700.
                if (_newOrderDialogWidth < NewOrderDialogMintWidth)
                    _newOrderDialogWidth = NewOrderDialogDefaultWidth;
                return _newOrderDialogWidth;
            }
            set { _newOrderDialogWidth = value; }
        }

        public bool ShowIsinColumnInSymbolsDialog
        {
            get { return _showIsinColumnInSymbolsDialog; }
            set { _showIsinColumnInSymbolsDialog = value; }
        }
        public bool ShowLastTradesInSymbolsDialog
        {
            // A null value is stored as false, and false is returned.
            get { return _showLastTradesInSymbolsDialog ?? (_showLastTradesInSymbolsDialog = false).Value; }
            set { _showLastTradesInSymbolsDialog = value; }
        }
        public WindowConfig()
        {
            _isMaximized = false;
            _fullscreen = false;
            // Gives day, month and four-digit year, then 24-hour time with milliseconds;
            // LoadDefaults writes the same text.
            _dateTimeFormat = "dd.MM.yyyy HH:mm:ss.fff";

            _modifyOrderDialogWidth = ModifyOrderDialogDefaultWidth;
            _modifyOrderDialogHeight = ModifyOrderDialogDefaultHeight;
            _newOrderDialogWidth = NewOrderDialogDefaultWidth;
            _showIsinColumnInSymbolsDialog = false;
            _showLastTradesInSymbolsDialog = false;
        }

        internal override void LoadDefaults()
        {
            if (!_isMaximized.HasValue)
                _isMaximized = true;
            if (!_fullscreen.HasValue)
                _fullscreen = false;
            // Set on every call, so a format loaded from data or set earlier does not survive
            // LoadDefaults.
            _dateTimeFormat = "dd.MM.yyyy HH:mm:ss.fff";
        }

        /// <summary>
        /// A null value reads as false here, while LoadDefaults would have made a missing maximized
        /// flag true.
        /// </summary>
        public bool GetIsMaximized()
        {
            if (!IsMaximized.HasValue)
                return false;
            return IsMaximized.Value;
        }
        public bool GetIsFullscreen()
        {
            if (!Fullscreen.HasValue)
                return false;
            return Fullscreen.Value;
        }
    }
}

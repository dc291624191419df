/*
 * Stores the saved state of one chart window, from what it displays to where and how it sits on
 * screen. Each private field is a DataContract member whose Name is the key in the saved file, and
 * each public property passes straight through to its field. ToolBarVisible is the one exception,
 * because it supplies a default. A loaded profile gets its values from the file rather than from
 * the constructor, because the serializer skips constructors.
 */
using System.Runtime.Serialization;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ChartProfile
    {
        [DataMember(Name = "Name")]
        private string _name;

        [DataMember(Name = "Kind")]
        private ChartKind _kind;

        [DataMember(Name = "Symbol")]
        private string _symbol;

        [DataMember(Name = "DisplaySymbolName")]
        private string _displaySymbolName;

        [DataMember(Name = "Period")]
        private BarPeriod _period;

        [DataMember(Name = "Template")]
        private ChartTemplate _template;

        /// <summary>
        /// Nullable so that a file with no ToolBarVisible key loads as null, which the property
        /// then reads as true.
        /// </summary>
        [DataMember(Name = "ToolBarVisible")]
        private bool? _toolBarVisible;

        [DataMember(Name = "IsFloating")]
        private bool _isFloating;

        [DataMember(Name = "FloatingPosition")]
        private Point? _floatingPosition;

        [DataMember(Name = "FloatingSize")]
        private Size? _floatingSize;

        [DataMember(Name = "IsMinimized")]
        private bool _isMinimized;

        public string Name { get { return _name; } set { _name = value; } }

        public ChartKind Kind { get { return _kind; } set { _kind = value; } }

        /// <summary>
        /// UniqueSymbolName is saved under the key Symbol, so existing files only fill this value
        /// while that key, not the property name, stays the same.
        /// </summary>
        public string UniqueSymbolName { get { return _symbol; } set { _symbol = value; } }

        public string DisplaySymbolName { get { return _displaySymbolName; } set { _displaySymbolName = value; } }

        public BarPeriod Period { get { return _period; } set { _period = value; } }

        public ChartTemplate Template { get { return _template; } set { _template = value; } }

        public bool ToolBarVisible
        {
            get { return _toolBarVisible ?? true; }
            set { _toolBarVisible = value; }
        }

        public bool IsFloating { get { return _isFloating; } set { _isFloating = value; } }

        /// <summary>
        /// Both are null when nothing has been stored, and IsFloating is kept separately, with
        /// nothing here tying it to these values.
        /// </summary>
        public Point? FloatingPosition { get { return _floatingPosition; } set { _floatingPosition = value; } }

        public Size? FloatingSize { get { return _floatingSize; } set { _floatingSize = value; } }

        public bool IsMinimized { get { return _isMinimized; } set { _isMinimized = value; } }

        public ChartProfile()
        {
            // Runs only for objects built in code; a loaded profile takes its template from the
            // file instead.
            _template = new ChartTemplate(false);
        }

        public override string ToString()
        {
            // Joins DisplaySymbolName and Period's own string form with a hyphen. A null
            // DisplaySymbolName makes the text start with the hyphen.
            return $"{DisplaySymbolName}-{Period}";
        }
    }
}

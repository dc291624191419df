/*
 * Describes a tool panel: its actions, cell font settings, colours, orientation and two
 * event-reference strings. Every setter stores the value and then calls MarkDirty with the
 * property name, with no equality check, so each assignment marks that property even when the
 * value is unchanged. Type returns "ToolPanel", which matches its registered name.
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class ToolPanelDescription : Description
    {
        #region Public Properties 
        /// <summary>
        /// Holds ToolActionDescription items, listed in the metadata as a ToolAction collection.
        /// Elements changed in place are not flagged; only assigning a new array is.
        /// </summary>
        [ClientName("actions")]
        public ToolActionDescription[] Actions
        {
            get { return this._actions; }
            set
            {
                this._actions = value;
                this.MarkDirty("Actions");
            }
        }

        /// <summary>
        /// The four cell font properties carry NativeProperty. Their metadata maps each one to
        /// per-platform names, and on the web prefix all four go into cellTextStyle through
        /// transforms.
        /// </summary>
        [NativeProperty]
        [ClientName("cellFontFamily")]
        public string CellFontFamily
        {
            get { return this._cellFontFamily; }
            set
            {
                this._cellFontFamily = value;
                this.MarkDirty("CellFontFamily");
            }
        }

        /// <summary>
        /// A double, so an unset value is 0 rather than null, unlike the string font properties.
        /// </summary>
        [NativeProperty]
        [ClientName("cellFontSize")]
        public double CellFontSize
        {
            get { return this._cellFontSize; }
            set
            {
                this._cellFontSize = value;
                this.MarkDirty("CellFontSize");
            }
        }

        [NativeProperty]
        [ClientName("cellFontStyle")]
        public string CellFontStyle
        {
            get { return this._cellFontStyle; }
            set
            {
                this._cellFontStyle = value;
                this.MarkDirty("CellFontStyle");
            }
        }

        [NativeProperty]
        [ClientName("cellFontWeight")]
        public string CellFontWeight
        {
            get { return this._cellFontWeight; }
            set
            {
                this._cellFontWeight = value;
                this.MarkDirty("CellFontWeight");
            }
        }

        /// <summary>
        /// Both colours are plain strings here, while their metadata type is "Brush".
        /// </summary>
        [ClientName("backgroundColor")]
        public string BackgroundColor
        {
            get { return this._backgroundColor; }
            set
            {
                this._backgroundColor = value;
                this.MarkDirty("BackgroundColor");
            }
        }

        [ClientName("textColor")]
        public string TextColor
        {
            get { return this._textColor; }
            set
            {
                this._textColor = value;
                this.MarkDirty("TextColor");
            }
        }

        /// <summary>
        /// Stored as a string; the metadata lists Vertical and Horizontal as its names.
        /// </summary>
        [ClientName("orientation")]
        public string Orientation
        {
            get { return this._orientation; }
            set
            {
                this._orientation = value;
                this.MarkDirty("Orientation");
            }
        }

        /// <summary>
        /// ContentRefreshedRef and OnCommandRef hold strings that the metadata maps as event
        /// references to contentRefreshed and onCommand. Their backing fields drop the Ref suffix.
        /// </summary>
        [NativeProperty]
        [ClientName("contentRefreshedRef")]
        public string ContentRefreshedRef
        {
            get { return this._contentRefreshed; }
            set
            {
                this._contentRefreshed = value;
                this.MarkDirty("ContentRefreshedRef");
            }
        }

        [NativeProperty]
        [ClientName("onCommandRef")]
        public string OnCommandRef
        {
            get { return this._onCommand; }
            set
            {
                this._onCommand = value;
                this.MarkDirty("OnCommandRef");
            }
        }
        #endregion

        #region Private Members
        ToolActionDescription[] _actions;
        string _cellFontFamily;
        double _cellFontSize;
        string _cellFontStyle;
        string _cellFontWeight;
        string _backgroundColor;
        string _textColor;
        string _orientation;
        string _contentRefreshed;
        string _onCommand;
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "ToolPanel"; }
        }
        #endregion
    }
}

/*
 * Carries a grid column's settings as plain typed properties, with no validation or logic of its
 * own. Every setter stores the value and then calls MarkDirty with the property's own name, which
 * is also the key WebColumnDescriptionMetadata.FillMetadata uses to describe that property's type.
 * WebColumnGroupDescription and WebColumnLayoutDescription extend this class and override Type,
 * which equals the name a TypeDescriptionContext is given for the matching factory and metadata.
 */
using System;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// Each property pairs its PascalCase C# name with a camelCase client name through
    /// ClientNameAttribute, for example Field with "field" and AutosizeHeader with
    /// "autosizeHeader".
    /// </summary>
    [System.Runtime.CompilerServices.DontHideAttribute]
    [
        System.Runtime.CompilerServices.DontObfuscateAttribute
    ]
    public class WebColumnDescription : Infragistics.Controls.Description.Description
    {
        /// <summary>
        /// None of the fields has an initializer, so a new description holds null for strings,
        /// objects and nested descriptions, false for flags and 0 for numbers. Reading a property
        /// cannot tell an explicit false or 0 from a value that was never set.
        /// </summary>
        private string _field;
        private string _header;
        private string _title;
        private bool _sortable;
        private bool _selectable;
        private bool _groupable;
        private bool _editable;
        private bool _filterable;
        private bool _resizable;
        private bool _autosizeHeader;
        private bool _hasSummary;
        private bool _hidden;
        private bool _selected;
        private bool _disableHiding;
        private bool _disablePinning;
        private bool _movable;
        /// <summary>
        /// Widths are kept as strings, so a value such as "200px" or "25%" is stored exactly as
        /// given, with no parsing. CalcPixelWidth, by contrast, is a double.
        /// </summary>
        private string _width;
        private double _autoSize;
        private string _maxWidth;
        private string _headerClasses;
        /// <summary>
        /// Fields typed object are listed as "Unknown" in the metadata, so nothing here constrains
        /// their shape.
        /// </summary>
        private object _headerStyles;
        private string _headerGroupClasses;
        private object _headerGroupStyles;
        private string _cellClassesRef;
        private string _cellStylesRef;
        private bool _filteringIgnoreCase;
        private bool _sortingIgnoreCase;
        private bool _searchable;
        private string _dataType;
        /// <summary>
        /// The four grid-position values are not checked against each other, so RowStart may exceed
        /// RowEnd.
        /// </summary>
        private double _rowEnd;
        private double _colEnd;
        private double _rowStart;
        private double _colStart;
        private object _additionalTemplateContext;
        private double _calcPixelWidth;
        private string _minWidth;
        private bool _pinned;
        private object _summaries;
        /// <summary>
        /// _filters, _sortStrategy and _pipeArgs are the three nested description types whose
        /// metadata WebColumnDescriptionMetadata.EnsureMetadata registers alongside the column's
        /// own.
        /// </summary>
        private WebFilteringOperandDescription _filters;
        private WebSortingStrategyDescription _sortStrategy;
        private string _summaryTemplateRef;
        private string _bodyTemplateRef;
        private string _headerTemplateRef;
        private string _inlineEditorTemplateRef;
        private string _errorTemplateRef;
        private string _filterCellTemplateRef;
        private bool _visibleWhenCollapsed;
        private WebColumnPipeArgsDescription _pipeArgs;
        private bool _collapsible;
        private bool _expanded;
        private string _defaultWidth;
        private bool _widthSetByUser;
        private object _parentColumn;

        /// <summary>
        /// Virtual so that subclasses report their own names, "WebColumnGroup" and
        /// "WebColumnLayout". The string equals the key that WebColumnDescriptionMetadata passes to
        /// both RegisterDescriptionConstructor and context.Register.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebColumn";
            }
        } 

        /// <summary>
        /// Adds nothing beyond the base constructor, so every field keeps its default until a
        /// setter runs.
        /// </summary>
        public WebColumnDescription() : base()
        {
            
        }

        /// <summary>
        /// Every setter below follows this pattern. None compares with the old value, so assigning
        /// the same value again still calls MarkDirty.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("field")
        ]
        public string Field
        {
			get
			{
				return this._field;
			}
			set
			{
				// The field is written before MarkDirty runs, so the getter already returns the
				// new value during that call.
				this._field = value;
				this.MarkDirty("Field");
			}
        }

        /// <summary>
        /// Header and Title are independent of Field. A null Header is stored as null rather than
        /// falling back to Field.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("header")
        ]
        public string Header
        {
			get
			{
				return this._header;
			}
			set
			{
				this._header = value;
				this.MarkDirty("Header");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("title")
        ]
        public string Title
        {
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
				this.MarkDirty("Title");
			}
        }

        /// <summary>
        /// Sortable does not change SortingIgnoreCase or SortStrategy; each of the three is set on
        /// its own.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("sortable")
        ]
        public bool Sortable
        {
			get
			{
				return this._sortable;
			}
			set
			{
				this._sortable = value;
				this.MarkDirty("Sortable");
			}
        }

        /// <summary>
        /// Selectable and Selected are separate flags, so Selected can be set to true even when
        /// Selectable is false.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("selectable")
        ]
        public bool Selectable
        {
			get
			{
				return this._selectable;
			}
			set
			{
				this._selectable = value;
				this.MarkDirty("Selectable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("groupable")
        ]
        public bool Groupable
        {
			get
			{
				return this._groupable;
			}
			set
			{
				this._groupable = value;
				this.MarkDirty("Groupable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("editable")
        ]
        public bool Editable
        {
			get
			{
				return this._editable;
			}
			set
			{
				this._editable = value;
				this.MarkDirty("Editable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("filterable")
        ]
        public bool Filterable
        {
			get
			{
				return this._filterable;
			}
			set
			{
				this._filterable = value;
				this.MarkDirty("Filterable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("resizable")
        ]
        public bool Resizable
        {
			get
			{
				return this._resizable;
			}
			set
			{
				this._resizable = value;
				this.MarkDirty("Resizable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("autosizeHeader")
        ]
        public bool AutosizeHeader
        {
			get
			{
				return this._autosizeHeader;
			}
			set
			{
				this._autosizeHeader = value;
				this.MarkDirty("AutosizeHeader");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("hasSummary")
        ]
        public bool HasSummary
        {
			get
			{
				return this._hasSummary;
			}
			set
			{
				this._hasSummary = value;
				this.MarkDirty("HasSummary");
			}
        }

        /// <summary>
        /// Hidden and DisableHiding are separate flags, and setting Hidden to true is accepted here
        /// even when DisableHiding is true.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("hidden")
        ]
        public bool Hidden
        {
			get
			{
				return this._hidden;
			}
			set
			{
				this._hidden = value;
				this.MarkDirty("Hidden");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("selected")
        ]
        public bool Selected
        {
			get
			{
				return this._selected;
			}
			set
			{
				this._selected = value;
				this.MarkDirty("Selected");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("disableHiding")
        ]
        public bool DisableHiding
        {
			get
			{
				return this._disableHiding;
			}
			set
			{
				this._disableHiding = value;
				this.MarkDirty("DisableHiding");
			}
        }

        /// <summary>
        /// DisablePinning and Pinned are likewise independent, so both may be true at once.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("disablePinning")
        ]
        public bool DisablePinning
        {
			get
			{
				return this._disablePinning;
			}
			set
			{
				this._disablePinning = value;
				this.MarkDirty("DisablePinning");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("movable")
        ]
        public bool Movable
        {
			get
			{
				return this._movable;
			}
			set
			{
				this._movable = value;
				this.MarkDirty("Movable");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("width")
        ]
        public string Width
        {
			get
			{
				return this._width;
			}
			// MarkDirty receives "Width" here, never "WidthSetByUser", and this setter leaves
			// WidthSetByUser unchanged.
			set
			{
				this._width = value;
				this.MarkDirty("Width");
			}
        }

        /// <summary>
        /// A double, matching the "Number:double" descriptor in the metadata, unlike the string
        /// width properties.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("autoSize")
        ]
        public double AutoSize
        {
			get
			{
				return this._autoSize;
			}
			set
			{
				this._autoSize = value;
				this.MarkDirty("AutoSize");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("maxWidth")
        ]
        public string MaxWidth
        {
			get
			{
				return this._maxWidth;
			}
			set
			{
				this._maxWidth = value;
				this.MarkDirty("MaxWidth");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("headerClasses")
        ]
        public string HeaderClasses
        {
			get
			{
				return this._headerClasses;
			}
			set
			{
				this._headerClasses = value;
				this.MarkDirty("HeaderClasses");
			}
        }

        /// <summary>
        /// The setter keeps whatever object reference it is given.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("headerStyles")
        ]
        public object HeaderStyles
        {
			get
			{
				return this._headerStyles;
			}
			set
			{
				this._headerStyles = value;
				this.MarkDirty("HeaderStyles");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("headerGroupClasses")
        ]
        public string HeaderGroupClasses
        {
			get
			{
				return this._headerGroupClasses;
			}
			set
			{
				this._headerGroupClasses = value;
				this.MarkDirty("HeaderGroupClasses");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("headerGroupStyles")
        ]
        public object HeaderGroupStyles
        {
			get
			{
				return this._headerGroupStyles;
			}
			set
			{
				this._headerGroupStyles = value;
				this.MarkDirty("HeaderGroupStyles");
			}
        }

        /// <summary>
        /// Holds a reference name as text, although the metadata declares it with a DataRef
        /// descriptor rather than "String".
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("cellClassesRef")
        ]
        public string CellClassesRef
        {
			get
			{
				return this._cellClassesRef;
			}
			set
			{
				this._cellClassesRef = value;
				this.MarkDirty("CellClassesRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("cellStylesRef")
        ]
        public string CellStylesRef
        {
			get
			{
				return this._cellStylesRef;
			}
			set
			{
				this._cellStylesRef = value;
				this.MarkDirty("CellStylesRef");
			}
        }

        /// <summary>
        /// FilteringIgnoreCase and SortingIgnoreCase each start as false, since no initializer sets
        /// them.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("filteringIgnoreCase")
        ]
        public bool FilteringIgnoreCase
        {
			get
			{
				return this._filteringIgnoreCase;
			}
			set
			{
				this._filteringIgnoreCase = value;
				this.MarkDirty("FilteringIgnoreCase");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("sortingIgnoreCase")
        ]
        public bool SortingIgnoreCase
        {
			get
			{
				return this._sortingIgnoreCase;
			}
			set
			{
				this._sortingIgnoreCase = value;
				this.MarkDirty("SortingIgnoreCase");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("searchable")
        ]
        public bool Searchable
        {
			get
			{
				return this._searchable;
			}
			set
			{
				this._searchable = value;
				this.MarkDirty("Searchable");
			}
        }

        /// <summary>
        /// Any string is stored. The metadata lists eight allowed names under "DataType@names":
        /// "Number" matches one of them, but "Integer" would still be stored here without
        /// complaint.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("dataType")
        ]
        public string DataType
        {
			get
			{
				return this._dataType;
			}
			set
			{
				this._dataType = value;
				this.MarkDirty("DataType");
			}
        }

        /// <summary>
        /// Grid-position values are doubles with no range checks, so a value such as 1.5 or a
        /// negative number is stored as given.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("rowEnd")
        ]
        public double RowEnd
        {
			get
			{
				return this._rowEnd;
			}
			set
			{
				this._rowEnd = value;
				this.MarkDirty("RowEnd");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("colEnd")
        ]
        public double ColEnd
        {
			get
			{
				return this._colEnd;
			}
			set
			{
				this._colEnd = value;
				this.MarkDirty("ColEnd");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("rowStart")
        ]
        public double RowStart
        {
			get
			{
				return this._rowStart;
			}
			set
			{
				this._rowStart = value;
				this.MarkDirty("RowStart");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("colStart")
        ]
        public double ColStart
        {
			get
			{
				return this._colStart;
			}
			set
			{
				this._colStart = value;
				this.MarkDirty("ColStart");
			}
        }

        /// <summary>
        /// AdditionalTemplateContext accepts any object, including null, and MarkDirty receives
        /// only the property name, not the value.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("additionalTemplateContext")
        ]
        public object AdditionalTemplateContext
        {
			get
			{
				return this._additionalTemplateContext;
			}
			set
			{
				this._additionalTemplateContext = value;
				this.MarkDirty("AdditionalTemplateContext");
			}
        }

        /// <summary>
        /// CalcPixelWidth is a plain double that the Width setter does not update; the two are kept
        /// separately.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("calcPixelWidth")
        ]
        public double CalcPixelWidth
        {
			get
			{
				return this._calcPixelWidth;
			}
			set
			{
				this._calcPixelWidth = value;
				this.MarkDirty("CalcPixelWidth");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("minWidth")
        ]
        public string MinWidth
        {
			get
			{
				return this._minWidth;
			}
			set
			{
				this._minWidth = value;
				this.MarkDirty("MinWidth");
			}
        }

        /// <summary>
        /// Pinned is a stored flag only, and nothing in this class reorders or moves the column
        /// when it changes.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("pinned")
        ]
        public bool Pinned
        {
			get
			{
				return this._pinned;
			}
			set
			{
				this._pinned = value;
				this.MarkDirty("Pinned");
			}
        }

        /// <summary>
        /// Summaries is untyped and listed as "Unknown" in the metadata, unlike HasSummary, which
        /// is a plain flag set separately.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("summaries")
        ]
        public object Summaries
        {
			get
			{
				return this._summaries;
			}
			set
			{
				this._summaries = value;
				this.MarkDirty("Summaries");
			}
        }

        /// <summary>
        /// Filters stays null until assigned, because the constructor does not create a
        /// WebFilteringOperandDescription.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("filters")
        ]
        public WebFilteringOperandDescription Filters
        {
			get
			{
				return this._filters;
			}
			set
			{
				this._filters = value;
				this.MarkDirty("Filters");
			}
        }

        /// <summary>
        /// SortStrategy, like Filters and PipeArgs, is a nested description stored by reference.
        /// Changes made inside it do not pass through this setter.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("sortStrategy")
        ]
        public WebSortingStrategyDescription SortStrategy
        {
			get
			{
				return this._sortStrategy;
			}
			set
			{
				this._sortStrategy = value;
				this.MarkDirty("SortStrategy");
			}
        }

        /// <summary>
        /// The six template Ref properties from here on hold names as strings, and each is
        /// described by a TemplateRef descriptor in the metadata.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("summaryTemplateRef")
        ]
        public string SummaryTemplateRef
        {
			get
			{
				return this._summaryTemplateRef;
			}
			set
			{
				this._summaryTemplateRef = value;
				this.MarkDirty("SummaryTemplateRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("bodyTemplateRef")
        ]
        public string BodyTemplateRef
        {
			get
			{
				return this._bodyTemplateRef;
			}
			set
			{
				this._bodyTemplateRef = value;
				this.MarkDirty("BodyTemplateRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("headerTemplateRef")
        ]
        public string HeaderTemplateRef
        {
			get
			{
				return this._headerTemplateRef;
			}
			set
			{
				this._headerTemplateRef = value;
				this.MarkDirty("HeaderTemplateRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("inlineEditorTemplateRef")
        ]
        public string InlineEditorTemplateRef
        {
			get
			{
				return this._inlineEditorTemplateRef;
			}
			set
			{
				this._inlineEditorTemplateRef = value;
				this.MarkDirty("InlineEditorTemplateRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("errorTemplateRef")
        ]
        public string ErrorTemplateRef
        {
			get
			{
				return this._errorTemplateRef;
			}
			set
			{
				this._errorTemplateRef = value;
				this.MarkDirty("ErrorTemplateRef");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("filterCellTemplateRef")
        ]
        public string FilterCellTemplateRef
        {
			get
			{
				return this._filterCellTemplateRef;
			}
			set
			{
				this._filterCellTemplateRef = value;
				this.MarkDirty("FilterCellTemplateRef");
			}
        }

        /// <summary>
        /// VisibleWhenCollapsed, Collapsible and Expanded are three independent flags, so setting
        /// Expanded to false does not change the other two.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("visibleWhenCollapsed")
        ]
        public bool VisibleWhenCollapsed
        {
			get
			{
				return this._visibleWhenCollapsed;
			}
			set
			{
				this._visibleWhenCollapsed = value;
				this.MarkDirty("VisibleWhenCollapsed");
			}
        }

        /// <summary>
        /// PipeArgs is null until assigned, and its metadata is registered with the column's
        /// through WebColumnPipeArgsDescriptionMetadata.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("pipeArgs")
        ]
        public WebColumnPipeArgsDescription PipeArgs
        {
			get
			{
				return this._pipeArgs;
			}
			set
			{
				this._pipeArgs = value;
				this.MarkDirty("PipeArgs");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("collapsible")
        ]
        public bool Collapsible
        {
			get
			{
				return this._collapsible;
			}
			set
			{
				this._collapsible = value;
				this.MarkDirty("Collapsible");
			}
        }

        [
            System.Runtime.CompilerServices.ClientNameAttribute("expanded")
        ]
        public bool Expanded
        {
			get
			{
				return this._expanded;
			}
			set
			{
				this._expanded = value;
				this.MarkDirty("Expanded");
			}
        }

        /// <summary>
        /// DefaultWidth is a separate string from Width, and neither setter copies into the other.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("defaultWidth")
        ]
        public string DefaultWidth
        {
			get
			{
				return this._defaultWidth;
			}
			set
			{
				this._defaultWidth = value;
				this.MarkDirty("DefaultWidth");
			}
        }

        /// <summary>
        /// WidthSetByUser changes only through its own setter; assigning Width leaves it as it was.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("widthSetByUser")
        ]
        public bool WidthSetByUser
        {
			get
			{
				return this._widthSetByUser;
			}
			set
			{
				this._widthSetByUser = value;
				this.MarkDirty("WidthSetByUser");
			}
        }

        /// <summary>
        /// Setting ParentColumn does not add this column to any WebColumnGroupDescription's
        /// Children array, and setting Children does not fill this property.
        /// </summary>
        [
            System.Runtime.CompilerServices.ClientNameAttribute("parentColumn")
        ]
        public object ParentColumn
        {
			get
			{
				return this._parentColumn;
			}
			set
			{
				this._parentColumn = value;
				this.MarkDirty("ParentColumn");
			}
        }
    }
}

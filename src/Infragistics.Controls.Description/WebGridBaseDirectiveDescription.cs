/*
 * Holds a grid's settings as a set of typed properties on an abstract description class, each
 * backed by its own private field. Each setter writes its field first and then calls the inherited
 * MarkDirty with the property's name as a string literal, so the getter already returns the new
 * value while that call runs. Getters only read their field and have no side effects. Each
 * settable property carries a ClientNameAttribute with a camelCase name. The string properties
 * from FilteringExpressionsTreeChangeRef onward also carry NativePropertyAttribute. No property
 * reads or changes another property, so every setting is independent of the rest.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// The class is abstract, so only derived description types are created, and it adds the grid
	/// properties on top of WebDisplayDensityBaseDescription. No setter compares the old value with
	/// the new one, so assigning the same value twice calls MarkDirty twice. No field has an
	/// initializer, so a new instance starts with 0 for doubles, false for bools, and null for
	/// strings, objects, arrays and nested descriptions.
	/// </summary>
	[DontHideAttribute]
	[DontObfuscateAttribute ()]
	public abstract class WebGridBaseDirectiveDescription
		:WebDisplayDensityBaseDescription
	{
		/// <summary>
		/// Description of WebGridBaseDirective type.
		/// Type of the instances of this object.
		/// @hidden
		/// </summary>
		public override string Type { get { return "WebGridBaseDirective"; } }
	
		/// <summary>
		/// The double is stored exactly as assigned. The setter has no range check, so 0, a
		/// negative number or NaN is kept and still reported through MarkDirty.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("snackbarDisplayTime")]
		public double SnackbarDisplayTime
		{
			get 
			{ 
				return this._snackbarDisplayTime; 
			}
			set
			{
				// The field is written before MarkDirty is called. Code reached from MarkDirty
				// that reads SnackbarDisplayTime therefore sees the new value, not the previous
				// one.
				this._snackbarDisplayTime = value;
				// The name is a hand-written literal rather than nameof, so renaming the property
				// means editing this string too. Every setter below uses the same pattern.
				this.MarkDirty ( "SnackbarDisplayTime" );
			}
			} private double _snackbarDisplayTime;
		
		/// <summary>
		/// Starts as false because the field has no initializer. Assigning false again still calls
		/// MarkDirty("AutoGenerate"), because nothing checks whether the value changed.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("autoGenerate")]
		public bool AutoGenerate
		{
			get 
			{ 
				return this._autoGenerate; 
			}
			set
			{
				this._autoGenerate = value;
				this.MarkDirty ( "AutoGenerate" );
			}
			} private bool _autoGenerate;
		
		/// <summary>
		/// Assigning true stores true in _moving and then passes "Moving" to MarkDirty. Neither
		/// accessor contains any other logic, and ColumnMovingRef further down is an unrelated
		/// field.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("moving")]
		public bool Moving
		{
			get 
			{ 
				return this._moving; 
			}
			set
			{
				this._moving = value;
				this.MarkDirty ( "Moving" );
			}
			} private bool _moving;
		
		/// <summary>
		/// The name ends in Ref, but unlike the later block of string properties it has no
		/// NativePropertyAttribute. Any string is stored as given, including null or empty, with no
		/// trimming or checking.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("emptyGridTemplateRef")]
		public string EmptyGridTemplateRef
		{
			get 
			{ 
				return this._emptyGridTemplateRef; 
			}
			set
			{
				this._emptyGridTemplateRef = value;
				this.MarkDirty ( "EmptyGridTemplateRef" );
			}
			} private string _emptyGridTemplateRef;
		
		/// <summary>
		/// Follows the same storage rules as EmptyGridTemplateRef. The string is kept as passed,
		/// and null is both allowed and the starting value.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("addRowEmptyTemplateRef")]
		public string AddRowEmptyTemplateRef
		{
			get 
			{ 
				return this._addRowEmptyTemplateRef; 
			}
			set
			{
				this._addRowEmptyTemplateRef = value;
				this.MarkDirty ( "AddRowEmptyTemplateRef" );
			}
			} private string _addRowEmptyTemplateRef;
		
		/// <summary>
		/// This is a separate field from the two empty-state template strings above. Setting it
		/// marks only "LoadingGridTemplateRef" and leaves the others untouched.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("loadingGridTemplateRef")]
		public string LoadingGridTemplateRef
		{
			get 
			{ 
				return this._loadingGridTemplateRef; 
			}
			set
			{
				this._loadingGridTemplateRef = value;
				this.MarkDirty ( "LoadingGridTemplateRef" );
			}
			} private string _loadingGridTemplateRef;
		
		/// <summary>
		/// No unit or range is enforced here. For example, assigning 40 stores 40.0 and assigning
		/// -1 stores -1.0, and each is followed by MarkDirty("SummaryRowHeight").
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("summaryRowHeight")]
		public double SummaryRowHeight
		{
			get 
			{ 
				return this._summaryRowHeight; 
			}
			set
			{
				this._summaryRowHeight = value;
				this.MarkDirty ( "SummaryRowHeight" );
			}
			} private double _summaryRowHeight;
		
		/// <summary>
		/// Holds a reference to a nested description object. Replacing the reference calls
		/// MarkDirty here, but changing a property on the object already held does not go through
		/// this setter.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("dataCloneStrategy")]
		public WebDataCloneStrategyDescription DataCloneStrategy
		{
			get 
			{ 
				return this._dataCloneStrategy; 
			}
			set
			{
				this._dataCloneStrategy = value;
				this.MarkDirty ( "DataCloneStrategy" );
			}
			} private WebDataCloneStrategyDescription _dataCloneStrategy;
		
		/// <summary>
		/// Like DataCloneStrategy, this keeps the options object itself rather than a copy. Two
		/// descriptions given the same instance share it, and each sees later edits made to it
		/// through the other.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("clipboardOptions")]
		public WebGridClipboardOptionsDescription ClipboardOptions
		{
			get 
			{ 
				return this._clipboardOptions; 
			}
			set
			{
				this._clipboardOptions = value;
				this.MarkDirty ( "ClipboardOptions" );
			}
			} private WebGridClipboardOptionsDescription _clipboardOptions;
		
		/// <summary>
		/// EvenRowCSS and OddRowCSS use independent fields. Setting one never touches or marks the
		/// other, so a caller who wants both changed must assign both.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("evenRowCSS")]
		public string EvenRowCSS
		{
			get 
			{ 
				return this._evenRowCSS; 
			}
			set
			{
				this._evenRowCSS = value;
				this.MarkDirty ( "EvenRowCSS" );
			}
			} private string _evenRowCSS;
		
		/// <summary>
		/// Null is the starting value, and assigning null back after a string was set is stored and
		/// marked like any other value.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("oddRowCSS")]
		public string OddRowCSS
		{
			get 
			{ 
				return this._oddRowCSS; 
			}
			set
			{
				this._oddRowCSS = value;
				this.MarkDirty ( "OddRowCSS" );
			}
			} private string _oddRowCSS;
		
		/// <summary>
		/// This is a plain string slot. The class does not look the value up or resolve it; it only
		/// stores it and reports the name "RowClassesRef".
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowClassesRef")]
		public string RowClassesRef
		{
			get 
			{ 
				return this._rowClassesRef; 
			}
			set
			{
				this._rowClassesRef = value;
				this.MarkDirty ( "RowClassesRef" );
			}
			} private string _rowClassesRef;
		
		/// <summary>
		/// Kept apart from RowClassesRef. Each setter passes its own literal name to MarkDirty, so
		/// changing styles never reports a change to classes.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowStylesRef")]
		public string RowStylesRef
		{
			get 
			{ 
				return this._rowStylesRef; 
			}
			set
			{
				this._rowStylesRef = value;
				this.MarkDirty ( "RowStylesRef" );
			}
			} private string _rowStylesRef;
		
		/// <summary>
		/// The key name is stored as a plain string. Nothing in this class checks that it matches a
		/// column in Columns, so that relationship is not enforced here.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("primaryKey")]
		public string PrimaryKey
		{
			get 
			{ 
				return this._primaryKey; 
			}
			set
			{
				this._primaryKey = value;
				this.MarkDirty ( "PrimaryKey" );
			}
			} private string _primaryKey;
		
		/// <summary>
		/// Stores the nested action strip description by reference. Assigning null clears it and
		/// still calls MarkDirty("ActionStrip").
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("actionStrip")]
		public WebActionStripDescription ActionStrip
		{
			get 
			{ 
				return this._actionStrip; 
			}
			set
			{
				this._actionStrip = value;
				this.MarkDirty ( "ActionStrip" );
			}
			} private WebActionStripDescription _actionStrip;
		
		/// <summary>
		/// This field is separate from EmptyGridTemplateRef. Setting one of the two empty-state
		/// templates leaves the other at its previous value, or null if it was never set.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("emptyFilteredGridTemplateRef")]
		public string EmptyFilteredGridTemplateRef
		{
			get 
			{ 
				return this._emptyFilteredGridTemplateRef; 
			}
			set
			{
				this._emptyFilteredGridTemplateRef = value;
				this.MarkDirty ( "EmptyFilteredGridTemplateRef" );
			}
			} private string _emptyFilteredGridTemplateRef;
		
		/// <summary>
		/// This is a third, independent empty-grid template string. No fallback links it to the
		/// other two inside this class.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("emptyGridDefaultTemplateRef")]
		public string EmptyGridDefaultTemplateRef
		{
			get 
			{ 
				return this._emptyGridDefaultTemplateRef; 
			}
			set
			{
				this._emptyGridDefaultTemplateRef = value;
				this.MarkDirty ( "EmptyGridDefaultTemplateRef" );
			}
			} private string _emptyGridDefaultTemplateRef;
		
		/// <summary>
		/// The expanded and collapsed row indicator references are separate properties with
		/// separate MarkDirty names, so each must be set on its own.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowExpandedIndicatorTemplateRef")]
		public string RowExpandedIndicatorTemplateRef
		{
			get 
			{ 
				return this._rowExpandedIndicatorTemplateRef; 
			}
			set
			{
				this._rowExpandedIndicatorTemplateRef = value;
				this.MarkDirty ( "RowExpandedIndicatorTemplateRef" );
			}
			} private string _rowExpandedIndicatorTemplateRef;
		
		/// <summary>
		/// Setting RowExpandedIndicatorTemplateRef does not fill this one in; it stays null until
		/// assigned directly.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowCollapsedIndicatorTemplateRef")]
		public string RowCollapsedIndicatorTemplateRef
		{
			get 
			{ 
				return this._rowCollapsedIndicatorTemplateRef; 
			}
			set
			{
				this._rowCollapsedIndicatorTemplateRef = value;
				this.MarkDirty ( "RowCollapsedIndicatorTemplateRef" );
			}
			} private string _rowCollapsedIndicatorTemplateRef;
		
		/// <summary>
		/// This is the header-level counterpart of the row indicator pair above. It has its own
		/// field, and nothing here is shared with the row indicators.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("headerExpandIndicatorTemplateRef")]
		public string HeaderExpandIndicatorTemplateRef
		{
			get 
			{ 
				return this._headerExpandIndicatorTemplateRef; 
			}
			set
			{
				this._headerExpandIndicatorTemplateRef = value;
				this.MarkDirty ( "HeaderExpandIndicatorTemplateRef" );
			}
			} private string _headerExpandIndicatorTemplateRef;
		
		/// <summary>
		/// Paired with HeaderExpandIndicatorTemplateRef only by name. The two setters do not
		/// interact.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("headerCollapseIndicatorTemplateRef")]
		public string HeaderCollapseIndicatorTemplateRef
		{
			get 
			{ 
				return this._headerCollapseIndicatorTemplateRef; 
			}
			set
			{
				this._headerCollapseIndicatorTemplateRef = value;
				this.MarkDirty ( "HeaderCollapseIndicatorTemplateRef" );
			}
			} private string _headerCollapseIndicatorTemplateRef;
		
		/// <summary>
		/// Any string is accepted and stored unchanged. MarkDirty receives
		/// "ExcelStyleHeaderIconTemplateRef" even when the value is null.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("excelStyleHeaderIconTemplateRef")]
		public string ExcelStyleHeaderIconTemplateRef
		{
			get 
			{ 
				return this._excelStyleHeaderIconTemplateRef; 
			}
			set
			{
				this._excelStyleHeaderIconTemplateRef = value;
				this.MarkDirty ( "ExcelStyleHeaderIconTemplateRef" );
			}
			} private string _excelStyleHeaderIconTemplateRef;
		
		/// <summary>
		/// This is the first of three separate sort icon references: ascending, descending and the
		/// general one. None of them is derived from another.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortAscendingHeaderIconTemplateRef")]
		public string SortAscendingHeaderIconTemplateRef
		{
			get 
			{ 
				return this._sortAscendingHeaderIconTemplateRef; 
			}
			set
			{
				this._sortAscendingHeaderIconTemplateRef = value;
				this.MarkDirty ( "SortAscendingHeaderIconTemplateRef" );
			}
			} private string _sortAscendingHeaderIconTemplateRef;
		
		/// <summary>
		/// Assigning only the ascending icon leaves this descending one null. Each of the three
		/// sort icon fields changes only through its own setter.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortDescendingHeaderIconTemplateRef")]
		public string SortDescendingHeaderIconTemplateRef
		{
			get 
			{ 
				return this._sortDescendingHeaderIconTemplateRef; 
			}
			set
			{
				this._sortDescendingHeaderIconTemplateRef = value;
				this.MarkDirty ( "SortDescendingHeaderIconTemplateRef" );
			}
			} private string _sortDescendingHeaderIconTemplateRef;
		
		/// <summary>
		/// This general sort icon string is the last of the three. Like the other two, it is stored
		/// as given and reported under its own name.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortHeaderIconTemplateRef")]
		public string SortHeaderIconTemplateRef
		{
			get 
			{ 
				return this._sortHeaderIconTemplateRef; 
			}
			set
			{
				this._sortHeaderIconTemplateRef = value;
				this.MarkDirty ( "SortHeaderIconTemplateRef" );
			}
			} private string _sortHeaderIconTemplateRef;
		
		/// <summary>
		/// The setter keeps the array reference it is given, not a copy. Writing Toolbar[0] = x
		/// later changes what the getter returns without any MarkDirty call, so assign a new array
		/// to have the change reported.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("toolbar")]
		public WebGridToolbarDescription[] Toolbar
		{
			get 
			{ 
				return this._toolbar; 
			}
			set
			{
				this._toolbar = value;
				this.MarkDirty ( "Toolbar" );
			}
			} private WebGridToolbarDescription[] _toolbar;
		
		/// <summary>
		/// Assigning null clears it and still calls MarkDirty. An empty array is kept as an empty
		/// array, which is distinct from null when read back through the getter.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("paginationComponents")]
		public WebPaginatorDescription[] PaginationComponents
		{
			get 
			{ 
				return this._paginationComponents; 
			}
			set
			{
				this._paginationComponents = value;
				this.MarkDirty ( "PaginationComponents" );
			}
			} private WebPaginatorDescription[] _paginationComponents;
		
		/// <summary>
		/// Holds the resource strings description by reference. Edits made inside that object are
		/// not reported by this setter.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("resourceStrings")]
		public WebGridResourceStringsDescription ResourceStrings
		{
			get 
			{ 
				return this._resourceStrings; 
			}
			set
			{
				this._resourceStrings = value;
				this.MarkDirty ( "ResourceStrings" );
			}
			} private WebGridResourceStringsDescription _resourceStrings;
		
		/// <summary>
		/// The value is a string rather than an enum, so any text is accepted. FilterMode,
		/// PagingMode and the other mode strings below follow the same rule.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("filteringLogic")]
		public string FilteringLogic
		{
			get 
			{ 
				return this._filteringLogic; 
			}
			set
			{
				this._filteringLogic = value;
				this.MarkDirty ( "FilteringLogic" );
			}
			} private string _filteringLogic;
		
		/// <summary>
		/// Uses the same description type as AdvancedFilteringExpressionsTree but has a separate
		/// field. Assigning one tree object to both makes them share that instance.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("filteringExpressionsTree")]
		public WebFilteringExpressionsTreeDescription FilteringExpressionsTree
		{
			get 
			{ 
				return this._filteringExpressionsTree; 
			}
			set
			{
				this._filteringExpressionsTree = value;
				this.MarkDirty ( "FilteringExpressionsTree" );
			}
			} private WebFilteringExpressionsTreeDescription _filteringExpressionsTree;
		
		/// <summary>
		/// Setting this does not clear or copy FilteringExpressionsTree. The two trees change only
		/// through their own setters.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("advancedFilteringExpressionsTree")]
		public WebFilteringExpressionsTreeDescription AdvancedFilteringExpressionsTree
		{
			get 
			{ 
				return this._advancedFilteringExpressionsTree; 
			}
			set
			{
				this._advancedFilteringExpressionsTree = value;
				this.MarkDirty ( "AdvancedFilteringExpressionsTree" );
			}
			} private WebFilteringExpressionsTreeDescription _advancedFilteringExpressionsTree;
		
		/// <summary>
		/// The locale text is stored verbatim. No parsing or culture lookup happens in this class.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("locale")]
		public string Locale
		{
			get 
			{ 
				return this._locale; 
			}
			set
			{
				this._locale = value;
				this.MarkDirty ( "Locale" );
			}
			} private string _locale;
		
		/// <summary>
		/// Stored as free text with no check against a fixed set of values. An unexpected string is
		/// kept and reported like any other.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("pagingMode")]
		public string PagingMode
		{
			get 
			{ 
				return this._pagingMode; 
			}
			set
			{
				this._pagingMode = value;
				this.MarkDirty ( "PagingMode" );
			}
			} private string _pagingMode;
		
		/// <summary>
		/// Paging, Page and PerPage are set independently. Turning Paging off here does not reset
		/// Page or PerPage.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("paging")]
		public bool Paging
		{
			get 
			{ 
				return this._paging; 
			}
			set
			{
				this._paging = value;
				this.MarkDirty ( "Paging" );
			}
			} private bool _paging;
		
		/// <summary>
		/// Because Page is a double, a fractional value such as 2.5 is stored unchanged. No
		/// rounding or lower bound is applied.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("page")]
		public double Page
		{
			get 
			{ 
				return this._page; 
			}
			set
			{
				this._page = value;
				this.MarkDirty ( "Page" );
			}
			} private double _page;
		
		/// <summary>
		/// Setting PerPage to 25 stores 25.0 and calls MarkDirty("PerPage"). Page is not adjusted
		/// in response, because the setter touches only its own field.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("perPage")]
		public double PerPage
		{
			get 
			{ 
				return this._perPage; 
			}
			set
			{
				this._perPage = value;
				this.MarkDirty ( "PerPage" );
			}
			} private double _perPage;
		
		/// <summary>
		/// A bool flag that starts as false. Setting it writes _hideRowSelectors and reports
		/// "HideRowSelectors", and nothing else happens.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("hideRowSelectors")]
		public bool HideRowSelectors
		{
			get 
			{ 
				return this._hideRowSelectors; 
			}
			set
			{
				this._hideRowSelectors = value;
				this.MarkDirty ( "HideRowSelectors" );
			}
			} private bool _hideRowSelectors;
		
		/// <summary>
		/// Independent of DragRowID and of the row drag event strings below. Setting it affects no
		/// other field.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowDraggable")]
		public bool RowDraggable
		{
			get 
			{ 
				return this._rowDraggable; 
			}
			set
			{
				this._rowDraggable = value;
				this.MarkDirty ( "RowDraggable" );
			}
			} private bool _rowDraggable;
		
		/// <summary>
		/// A free-text trigger name, stored without validation and reported as "ValidationTrigger".
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("validationTrigger")]
		public string ValidationTrigger
		{
			get 
			{ 
				return this._validationTrigger; 
			}
			set
			{
				this._validationTrigger = value;
				this.MarkDirty ( "ValidationTrigger" );
			}
			} private string _validationTrigger;
		
		/// <summary>
		/// Typed as object, so any value is accepted: a number, a string or null. A value type
		/// assigned here is boxed, and the getter returns object, which callers must cast.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("dragRowID")]
		public object DragRowID
		{
			get 
			{ 
				return this._dragRowID; 
			}
			set
			{
				this._dragRowID = value;
				this.MarkDirty ( "DragRowID" );
			}
			} private object _dragRowID;
		
		/// <summary>
		/// A separate flag from BatchEditing and from the row edit event strings. Setting it
		/// changes only _rowEditable.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowEditable")]
		public bool RowEditable
		{
			get 
			{ 
				return this._rowEditable; 
			}
			set
			{
				this._rowEditable = value;
				this.MarkDirty ( "RowEditable" );
			}
			} private bool _rowEditable;
		
		/// <summary>
		/// Also typed as object, unlike SummaryRowHeight, which is a double. Callers may pass a
		/// number or another kind of value, and the getter hands back whatever was stored.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowHeight")]
		public object RowHeight
		{
			get 
			{ 
				return this._rowHeight; 
			}
			set
			{
				this._rowHeight = value;
				this.MarkDirty ( "RowHeight" );
			}
			} private object _rowHeight;
		
		/// <summary>
		/// A string rather than a number, so a value such as "120px" is kept as text. Nothing here
		/// converts or checks it.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("columnWidth")]
		public string ColumnWidth
		{
			get 
			{ 
				return this._columnWidth; 
			}
			set
			{
				this._columnWidth = value;
				this.MarkDirty ( "ColumnWidth" );
			}
			} private string _columnWidth;
		
		/// <summary>
		/// The message text is stored as is. EmptyFilteredGridMessage further down is a separate
		/// field and is not affected.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("emptyGridMessage")]
		public string EmptyGridMessage
		{
			get 
			{ 
				return this._emptyGridMessage; 
			}
			set
			{
				this._emptyGridMessage = value;
				this.MarkDirty ( "EmptyGridMessage" );
			}
			} private string _emptyGridMessage;
		
		/// <summary>
		/// A bool that only this setter changes. Nothing in this class sets it back to false after
		/// loading.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("isLoading")]
		public bool IsLoading
		{
			get 
			{ 
				return this._isLoading; 
			}
			set
			{
				this._isLoading = value;
				this.MarkDirty ( "IsLoading" );
			}
			} private bool _isLoading;
		
		/// <summary>
		/// ShouldGenerate and AutoGenerate are separate fields, and setting one does not change the
		/// other.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("shouldGenerate")]
		public bool ShouldGenerate
		{
			get 
			{ 
				return this._shouldGenerate; 
			}
			set
			{
				this._shouldGenerate = value;
				this.MarkDirty ( "ShouldGenerate" );
			}
			} private bool _shouldGenerate;
		
		/// <summary>
		/// This is the filtered counterpart of EmptyGridMessage. It has its own field and its own
		/// MarkDirty name.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("emptyFilteredGridMessage")]
		public string EmptyFilteredGridMessage
		{
			get 
			{ 
				return this._emptyFilteredGridMessage; 
			}
			set
			{
				this._emptyFilteredGridMessage = value;
				this.MarkDirty ( "EmptyFilteredGridMessage" );
			}
			} private string _emptyFilteredGridMessage;
		
		/// <summary>
		/// Stores the pinning configuration description by reference. Replacing it is reported;
		/// editing its contents is not reported here.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("pinning")]
		public WebPinningConfigDescription Pinning
		{
			get 
			{ 
				return this._pinning; 
			}
			set
			{
				this._pinning = value;
				this.MarkDirty ( "Pinning" );
			}
			} private WebPinningConfigDescription _pinning;
		
		/// <summary>
		/// AllowFiltering and AllowAdvancedFiltering are independent flags. Both may be true at
		/// once, because neither setter reads the other.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("allowFiltering")]
		public bool AllowFiltering
		{
			get 
			{ 
				return this._allowFiltering; 
			}
			set
			{
				this._allowFiltering = value;
				this.MarkDirty ( "AllowFiltering" );
			}
			} private bool _allowFiltering;
		
		/// <summary>
		/// Starts as false. Assigning true does not set AllowFiltering or create an
		/// AdvancedFilteringExpressionsTree.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("allowAdvancedFiltering")]
		public bool AllowAdvancedFiltering
		{
			get 
			{ 
				return this._allowAdvancedFiltering; 
			}
			set
			{
				this._allowAdvancedFiltering = value;
				this.MarkDirty ( "AllowAdvancedFiltering" );
			}
			} private bool _allowAdvancedFiltering;
		
		/// <summary>
		/// Free-text mode value, stored without checking and reported as "FilterMode".
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("filterMode")]
		public string FilterMode
		{
			get 
			{ 
				return this._filterMode; 
			}
			set
			{
				this._filterMode = value;
				this.MarkDirty ( "FilterMode" );
			}
			} private string _filterMode;
		
		/// <summary>
		/// SummaryPosition, SummaryCalculationMode and ShowSummaryOnCollapse are three independent
		/// summary settings. Each setter reports only its own name.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("summaryPosition")]
		public string SummaryPosition
		{
			get 
			{ 
				return this._summaryPosition; 
			}
			set
			{
				this._summaryPosition = value;
				this.MarkDirty ( "SummaryPosition" );
			}
			} private string _summaryPosition;
		
		/// <summary>
		/// Any string is accepted, including null, which is also the starting value.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("summaryCalculationMode")]
		public string SummaryCalculationMode
		{
			get 
			{ 
				return this._summaryCalculationMode; 
			}
			set
			{
				this._summaryCalculationMode = value;
				this.MarkDirty ( "SummaryCalculationMode" );
			}
			} private string _summaryCalculationMode;
		
		/// <summary>
		/// Defaults to false. Setting it affects neither SummaryRowHeight nor the two summary
		/// strings.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("showSummaryOnCollapse")]
		public bool ShowSummaryOnCollapse
		{
			get 
			{ 
				return this._showSummaryOnCollapse; 
			}
			set
			{
				this._showSummaryOnCollapse = value;
				this.MarkDirty ( "ShowSummaryOnCollapse" );
			}
			} private bool _showSummaryOnCollapse;
		
		/// <summary>
		/// Holds a filtering strategy description by reference. Assigning the same instance again
		/// still calls MarkDirty.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("filterStrategy")]
		public WebFilteringStrategyDescription FilterStrategy
		{
			get 
			{ 
				return this._filterStrategy; 
			}
			set
			{
				this._filterStrategy = value;
				this.MarkDirty ( "FilterStrategy" );
			}
			} private WebFilteringStrategyDescription _filterStrategy;
		
		/// <summary>
		/// The sort strategy is kept separately from SortingOptions and SortingExpressions. This
		/// setter changes neither of them.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortStrategy")]
		public WebGridSortingStrategyDescription SortStrategy
		{
			get 
			{ 
				return this._sortStrategy; 
			}
			set
			{
				this._sortStrategy = value;
				this.MarkDirty ( "SortStrategy" );
			}
			} private WebGridSortingStrategyDescription _sortStrategy;
		
		/// <summary>
		/// Stores the options object itself, so two descriptions assigned the same instance share
		/// it.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortingOptions")]
		public WebSortingOptionsDescription SortingOptions
		{
			get 
			{ 
				return this._sortingOptions; 
			}
			set
			{
				this._sortingOptions = value;
				this.MarkDirty ( "SortingOptions" );
			}
			} private WebSortingOptionsDescription _sortingOptions;
		
		/// <summary>
		/// Unlike the later selection event strings, this property has no NativePropertyAttribute.
		/// The string is stored as passed.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("selectedRowsRef")]
		public string SelectedRowsRef
		{
			get 
			{ 
				return this._selectedRowsRef; 
			}
			set
			{
				this._selectedRowsRef = value;
				this.MarkDirty ( "SelectedRowsRef" );
			}
			} private string _selectedRowsRef;
		
		/// <summary>
		/// Stored and reported like the other template strings. Null is the starting value and is
		/// accepted when assigned.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("dragIndicatorIconTemplateRef")]
		public string DragIndicatorIconTemplateRef
		{
			get 
			{ 
				return this._dragIndicatorIconTemplateRef; 
			}
			set
			{
				this._dragIndicatorIconTemplateRef = value;
				this.MarkDirty ( "DragIndicatorIconTemplateRef" );
			}
			} private string _dragIndicatorIconTemplateRef;
		
		/// <summary>
		/// Like Toolbar, the array is kept by reference. Reordering or replacing elements of the
		/// stored array is not reported until a new array is assigned to this property.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("sortingExpressions")]
		public WebSortingExpressionDescription[] SortingExpressions
		{
			get 
			{ 
				return this._sortingExpressions; 
			}
			set
			{
				this._sortingExpressions = value;
				this.MarkDirty ( "SortingExpressions" );
			}
			} private WebSortingExpressionDescription[] _sortingExpressions;
		
		/// <summary>
		/// BatchEditing and RowEditable are separate bools, and setting one leaves the other as it
		/// was.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("batchEditing")]
		public bool BatchEditing
		{
			get 
			{ 
				return this._batchEditing; 
			}
			set
			{
				this._batchEditing = value;
				this.MarkDirty ( "BatchEditing" );
			}
			} private bool _batchEditing;
		
		/// <summary>
		/// CellSelection, RowSelection and ColumnSelection each have their own string field.
		/// Changing one mode never changes or reports the others.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("cellSelection")]
		public string CellSelection
		{
			get 
			{ 
				return this._cellSelection; 
			}
			set
			{
				this._cellSelection = value;
				this.MarkDirty ( "CellSelection" );
			}
			} private string _cellSelection;
		
		/// <summary>
		/// A free-text mode, stored unchecked. RowSelectionChangingRef below is an unrelated field.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("rowSelection")]
		public string RowSelection
		{
			get 
			{ 
				return this._rowSelection; 
			}
			set
			{
				this._rowSelection = value;
				this.MarkDirty ( "RowSelection" );
			}
			} private string _rowSelection;
		
		/// <summary>
		/// Stored unchecked and reported as "ColumnSelection". It does not read Columns.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("columnSelection")]
		public string ColumnSelection
		{
			get 
			{ 
				return this._columnSelection; 
			}
			set
			{
				this._columnSelection = value;
				this.MarkDirty ( "ColumnSelection" );
			}
			} private string _columnSelection;
		
		/// <summary>
		/// A plain flag that starts as false. The setter writes only _isPivot.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("isPivot")]
		public bool IsPivot
		{
			get 
			{ 
				return this._isPivot; 
			}
			set
			{
				this._isPivot = value;
				this.MarkDirty ( "IsPivot" );
			}
			} private bool _isPivot;
		
		/// <summary>
		/// Stores the outlet directive description by reference. Null is accepted and reported like
		/// any other value.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("outlet")]
		public WebOverlayOutletDirectiveDescription Outlet
		{
			get 
			{ 
				return this._outlet; 
			}
			set
			{
				this._outlet = value;
				this.MarkDirty ( "Outlet" );
			}
			} private WebOverlayOutletDirectiveDescription _outlet;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// Provides an array of Column configurations which are used when rendering the grid.
		/// It can contain one Column and multiple Column Groups.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("columns")]
		public WebColumnDescription[] Columns
		{
			get 
			{ 
				return this._columns; 
			}
			// Replacing the array calls MarkDirty("Columns"). Editing an element of the stored
			// array in place does not, because the array is kept by reference.
			set
			{
				this._columns = value;
				this.MarkDirty ( "Columns" );
			}
			} private WebColumnDescription[] _columns;
		
		/// <summary>
		/// The double is stored as assigned, for example 1000 becomes 1000.0. It is not computed
		/// from any array here, and Page or PerPage are not checked against it.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("totalRecords")]
		public double TotalRecords
		{
			get 
			{ 
				return this._totalRecords; 
			}
			set
			{
				this._totalRecords = value;
				this.MarkDirty ( "TotalRecords" );
			}
			} private double _totalRecords;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// Gets a value indicating whether the grid has any  visible  columns.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("hasVisibleColumns")]
		public bool HasVisibleColumns
		{
			// Returns only the stored flag. It is not computed from Columns, so it stays at
			// whatever was last assigned even after Columns changes.
			get 
			{ 
				return this._hasVisibleColumns; 
			}
			set
			{
				this._hasVisibleColumns = value;
				this.MarkDirty ( "HasVisibleColumns" );
			}
			} private bool _hasVisibleColumns;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// Enables a row to initiate a selection when it is clicked.
		/// </summary>
		[System.Runtime.CompilerServices.ClientNameAttribute("selectRowOnClick")]
		public bool SelectRowOnClick
		{
			// Independent of RowSelection. Setting this flag does not change the selection mode
			// string.
			get 
			{ 
				return this._selectRowOnClick; 
			}
			set
			{
				this._selectRowOnClick = value;
				this.MarkDirty ( "SelectRowOnClick" );
			}
			} private bool _selectRowOnClick;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/filteringExpressionsTreeChange)
		/// Fires when the filtering expressions tree changes.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("filteringExpressionsTreeChangeRef")]
		public string FilteringExpressionsTreeChangeRef
		{
			// The backing field is named without the Ref suffix. That name is private and does not
			// appear in the MarkDirty argument or the client name.
			get 
			{ 
				return this._filteringExpressionsTreeChange; 
			}
			set
			{
				this._filteringExpressionsTreeChange = value;
				// The MarkDirty name keeps the Ref suffix, so it matches the property name and not
				// the field name. All of the NativePropertyAttribute strings below follow this
				// rule.
				this.MarkDirty ( "FilteringExpressionsTreeChangeRef" );
			}
			} private string _filteringExpressionsTreeChange;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/advancedFilteringExpressionsTreeChange)
		/// Fires when the advanced filtering expressions tree changes.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("advancedFilteringExpressionsTreeChangeRef")]
		public string AdvancedFilteringExpressionsTreeChangeRef
		{
			// This is separate from FilteringExpressionsTreeChangeRef, just as the two trees above
			// are separate. Each string is set and reported on its own.
			get 
			{ 
				return this._advancedFilteringExpressionsTreeChange; 
			}
			set
			{
				this._advancedFilteringExpressionsTreeChange = value;
				this.MarkDirty ( "AdvancedFilteringExpressionsTreeChangeRef" );
			}
			} private string _advancedFilteringExpressionsTreeChange;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/gridScroll)
		/// Fires when a grid is virtualized and scrolled.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("gridScrollRef")]
		public string GridScrollRef
		{
			// Stored as a plain string in _gridScroll. Null is the starting value.
			get 
			{ 
				return this._gridScroll; 
			}
			set
			{
				this._gridScroll = value;
				this.MarkDirty ( "GridScrollRef" );
			}
			} private string _gridScroll;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// Method that is invoked when page index has changed. 
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/pageChange)
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("pageChangeRef")]
		public string PageChangeRef
		{
			// PageChangeRef and PerPageChangeRef are independent strings. Neither setter reads
			// Page or PerPage.
			get 
			{ 
				return this._pageChange; 
			}
			set
			{
				this._pageChange = value;
				this.MarkDirty ( "PageChangeRef" );
			}
			} private string _pageChange;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// Method that is invoked when number of records per page has changed.
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/perPageChange)
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("perPageChangeRef")]
		public string PerPageChangeRef
		{
			// Assigning this marks "PerPageChangeRef" only. The PerPage number is left unchanged.
			get 
			{ 
				return this._perPageChange; 
			}
			set
			{
				this._perPageChange = value;
				this.MarkDirty ( "PerPageChangeRef" );
			}
			} private string _perPageChange;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/cellClick)
		/// cellClick event, that is emited from IgxGridComponent
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("cellClickRef")]
		public string CellClickRef
		{
			// Stored verbatim in _cellClick. DoubleClickRef further down is a separate field.
			get 
			{ 
				return this._cellClick; 
			}
			set
			{
				this._cellClick = value;
				this.MarkDirty ( "CellClickRef" );
			}
			} private string _cellClick;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/formGroupCreated)
		/// Event emitted after validator is attached.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("formGroupCreatedRef")]
		public string FormGroupCreatedRef
		{
			// Any string, including empty, is kept and reported as "FormGroupCreatedRef".
			get 
			{ 
				return this._formGroupCreated; 
			}
			set
			{
				this._formGroupCreated = value;
				this.MarkDirty ( "FormGroupCreatedRef" );
			}
			} private string _formGroupCreated;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/validationStatusChange)
		/// Event that is emitted when validation status of cell, row or FormArray changed.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("validationStatusChangeRef")]
		public string ValidationStatusChangeRef
		{
			// Independent of ValidationTrigger. Setting this string does not alter the trigger
			// value.
			get 
			{ 
				return this._validationStatusChange; 
			}
			set
			{
				this._validationStatusChange = value;
				this.MarkDirty ( "ValidationStatusChangeRef" );
			}
			} private string _validationStatusChange;
		
		/// <summary>
		/// This string has no summary of its own. The field _selected is unrelated to the selection
		/// mode strings and to SelectedRowsRef.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("selectedRef")]
		public string SelectedRef
		{
			get 
			{ 
				return this._selected; 
			}
			set
			{
				this._selected = value;
				this.MarkDirty ( "SelectedRef" );
			}
			} private string _selected;
		
		/// <summary>
		/// The changing-event string for rows is stored apart from RowSelection and
		/// ColumnSelectionChangingRef.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowSelectionChangingRef")]
		public string RowSelectionChangingRef
		{
			get 
			{ 
				return this._rowSelectionChanging; 
			}
			set
			{
				this._rowSelectionChanging = value;
				this.MarkDirty ( "RowSelectionChangingRef" );
			}
			} private string _rowSelectionChanging;
		
		/// <summary>
		/// The column counterpart of RowSelectionChangingRef. It has its own field and its own
		/// MarkDirty name.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnSelectionChangingRef")]
		public string ColumnSelectionChangingRef
		{
			get 
			{ 
				return this._columnSelectionChanging; 
			}
			set
			{
				this._columnSelectionChanging = value;
				this.MarkDirty ( "ColumnSelectionChangingRef" );
			}
			} private string _columnSelectionChanging;
		
		/// <summary>
		/// ColumnPinRef and ColumnPinnedRef are two different properties whose names differ only in
		/// the suffix. Set the one that is intended, because the other stays null.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnPinRef")]
		public string ColumnPinRef
		{
			get 
			{ 
				return this._columnPin; 
			}
			set
			{
				this._columnPin = value;
				this.MarkDirty ( "ColumnPinRef" );
			}
			} private string _columnPin;
		
		/// <summary>
		/// Backed by _columnPinned. Setting ColumnPinRef never fills this field.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnPinnedRef")]
		public string ColumnPinnedRef
		{
			get 
			{ 
				return this._columnPinned; 
			}
			set
			{
				this._columnPinned = value;
				this.MarkDirty ( "ColumnPinnedRef" );
			}
			} private string _columnPinned;
		
		/// <summary>
		/// This is the first of four separate cell edit strings: enter, edit, done and exit. None
		/// is derived from another.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("cellEditEnterRef")]
		public string CellEditEnterRef
		{
			get 
			{ 
				return this._cellEditEnter; 
			}
			set
			{
				this._cellEditEnter = value;
				this.MarkDirty ( "CellEditEnterRef" );
			}
			} private string _cellEditEnter;
		
		/// <summary>
		/// Setting CellEditEnterRef does not set this exit string. Each of the four cell edit
		/// properties changes only through its own setter.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("cellEditExitRef")]
		public string CellEditExitRef
		{
			get 
			{ 
				return this._cellEditExit; 
			}
			set
			{
				this._cellEditExit = value;
				this.MarkDirty ( "CellEditExitRef" );
			}
			} private string _cellEditExit;
		
		/// <summary>
		/// Backed by _cellEdit, which is distinct from _cellEditDone. Mixing the two up would store
		/// a value under the wrong name.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("cellEditRef")]
		public string CellEditRef
		{
			get 
			{ 
				return this._cellEdit; 
			}
			set
			{
				this._cellEdit = value;
				this.MarkDirty ( "CellEditRef" );
			}
			} private string _cellEdit;
		
		/// <summary>
		/// The last of the four cell edit strings, reported as "CellEditDoneRef".
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("cellEditDoneRef")]
		public string CellEditDoneRef
		{
			get 
			{ 
				return this._cellEditDone; 
			}
			set
			{
				this._cellEditDone = value;
				this.MarkDirty ( "CellEditDoneRef" );
			}
			} private string _cellEditDone;
		
		/// <summary>
		/// This is the row-level counterpart of the cell edit group. It has four independent
		/// strings: enter, edit, done and exit.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowEditEnterRef")]
		public string RowEditEnterRef
		{
			get 
			{ 
				return this._rowEditEnter; 
			}
			set
			{
				this._rowEditEnter = value;
				this.MarkDirty ( "RowEditEnterRef" );
			}
			} private string _rowEditEnter;
		
		/// <summary>
		/// Backed by _rowEdit. It does not read or change the RowEditable flag.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowEditRef")]
		public string RowEditRef
		{
			get 
			{ 
				return this._rowEdit; 
			}
			set
			{
				this._rowEdit = value;
				this.MarkDirty ( "RowEditRef" );
			}
			} private string _rowEdit;
		
		/// <summary>
		/// Reported as "RowEditDoneRef". RowEditRef and RowEditExitRef stay as they were.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowEditDoneRef")]
		public string RowEditDoneRef
		{
			get 
			{ 
				return this._rowEditDone; 
			}
			set
			{
				this._rowEditDone = value;
				this.MarkDirty ( "RowEditDoneRef" );
			}
			} private string _rowEditDone;
		
		/// <summary>
		/// The last row edit string. Like the others, it is stored even when null.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowEditExitRef")]
		public string RowEditExitRef
		{
			get 
			{ 
				return this._rowEditExit; 
			}
			set
			{
				this._rowEditExit = value;
				this.MarkDirty ( "RowEditExitRef" );
			}
			} private string _rowEditExit;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/columnInit)
		/// Event emitted when the column is initialized.
		/// Returns the associated column.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnInitRef")]
		public string ColumnInitRef
		{
			// Stored in _columnInit. It does not read Columns or react when Columns changes.
			get 
			{ 
				return this._columnInit; 
			}
			set
			{
				this._columnInit = value;
				this.MarkDirty ( "ColumnInitRef" );
			}
			} private string _columnInit;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/sorting)
		/// Method that is called when sort operation is performed.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("sortingRef")]
		public string SortingRef
		{
			// SortingRef and SortingDoneRef are separate strings, and setting one does not set the
			// other.
			get 
			{ 
				return this._sorting; 
			}
			set
			{
				this._sorting = value;
				this.MarkDirty ( "SortingRef" );
			}
			} private string _sorting;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/sortingDone)
		/// Method that is called when sort operation is done. 
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("sortingDoneRef")]
		public string SortingDoneRef
		{
			// Backed by _sortingDone. It is reported under the property name with the Ref suffix.
			get 
			{ 
				return this._sortingDone; 
			}
			set
			{
				this._sortingDone = value;
				this.MarkDirty ( "SortingDoneRef" );
			}
			} private string _sortingDone;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/filtering)
		/// Method that is called when filtering operation is performed.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("filteringRef")]
		public string FilteringRef
		{
			// FilteringRef and FilteringDoneRef mirror the sorting pair, with one field each.
			get 
			{ 
				return this._filtering; 
			}
			set
			{
				this._filtering = value;
				this.MarkDirty ( "FilteringRef" );
			}
			} private string _filtering;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/filteringDone)
		/// Method that is called when filtering operation is done. 
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("filteringDoneRef")]
		public string FilteringDoneRef
		{
			// Independent of FilteringRef and of the filtering expressions tree change strings.
			get 
			{ 
				return this._filteringDone; 
			}
			set
			{
				this._filteringDone = value;
				this.MarkDirty ( "FilteringDoneRef" );
			}
			} private string _filteringDone;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/pagingDone)
		/// Method that is called when paging operation is done.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("pagingDoneRef")]
		public string PagingDoneRef
		{
			// Stored apart from PageChangeRef and PerPageChangeRef. Setting it reports only
			// "PagingDoneRef".
			get 
			{ 
				return this._pagingDone; 
			}
			set
			{
				this._pagingDone = value;
				this.MarkDirty ( "PagingDoneRef" );
			}
			} private string _pagingDone;
		
		/// <summary>
		/// RowAddedRef and RowAddRef differ only in the suffix and are separate fields, so check
		/// which name a caller needs.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowAddedRef")]
		public string RowAddedRef
		{
			get 
			{ 
				return this._rowAdded; 
			}
			set
			{
				this._rowAdded = value;
				this.MarkDirty ( "RowAddedRef" );
			}
			} private string _rowAdded;
		
		/// <summary>
		/// RowDeletedRef and RowDeleteRef are likewise two distinct properties. This one is backed
		/// by _rowDeleted.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowDeletedRef")]
		public string RowDeletedRef
		{
			get 
			{ 
				return this._rowDeleted; 
			}
			set
			{
				this._rowDeleted = value;
				this.MarkDirty ( "RowDeletedRef" );
			}
			} private string _rowDeleted;
		
		/// <summary>
		/// Backed by _rowDelete. Setting it leaves RowDeletedRef untouched.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowDeleteRef")]
		public string RowDeleteRef
		{
			get 
			{ 
				return this._rowDelete; 
			}
			set
			{
				this._rowDelete = value;
				this.MarkDirty ( "RowDeleteRef" );
			}
			} private string _rowDelete;
		
		/// <summary>
		/// Backed by _rowAdd, which is separate from _rowAdded above.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowAddRef")]
		public string RowAddRef
		{
			get 
			{ 
				return this._rowAdd; 
			}
			set
			{
				this._rowAdd = value;
				this.MarkDirty ( "RowAddRef" );
			}
			} private string _rowAdd;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/columnResized)
		/// Method that is invoked when the column was resized.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnResizedRef")]
		public string ColumnResizedRef
		{
			// Stored verbatim and reported as "ColumnResizedRef". It does not read ColumnWidth.
			get 
			{ 
				return this._columnResized; 
			}
			set
			{
				this._columnResized = value;
				this.MarkDirty ( "ColumnResizedRef" );
			}
			} private string _columnResized;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("contextMenuRef")]
		public string ContextMenuRef
		{
			// A plain string in _contextMenu, stored whatever the value.
			get 
			{ 
				return this._contextMenu; 
			}
			set
			{
				this._contextMenu = value;
				this.MarkDirty ( "ContextMenuRef" );
			}
			} private string _contextMenu;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("doubleClickRef")]
		public string DoubleClickRef
		{
			// Independent of CellClickRef. Each click-related string has its own field.
			get 
			{ 
				return this._doubleClick; 
			}
			set
			{
				this._doubleClick = value;
				this.MarkDirty ( "DoubleClickRef" );
			}
			} private string _doubleClick;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnVisibilityChangingRef")]
		public string ColumnVisibilityChangingRef
		{
			// ColumnVisibilityChangingRef and ColumnVisibilityChangedRef are separate strings, set
			// one at a time.
			get 
			{ 
				return this._columnVisibilityChanging; 
			}
			set
			{
				this._columnVisibilityChanging = value;
				this.MarkDirty ( "ColumnVisibilityChangingRef" );
			}
			} private string _columnVisibilityChanging;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/columnVisibilityChanged)
		/// Method that is invoked when column visibility has been changed
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnVisibilityChangedRef")]
		public string ColumnVisibilityChangedRef
		{
			// Backed by _columnVisibilityChanged. It does not read HasVisibleColumns.
			get 
			{ 
				return this._columnVisibilityChanged; 
			}
			set
			{
				this._columnVisibilityChanged = value;
				this.MarkDirty ( "ColumnVisibilityChangedRef" );
			}
			} private string _columnVisibilityChanged;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnMovingStartRef")]
		public string ColumnMovingStartRef
		{
			// This is the first of three column moving strings: start, moving and end. Each has
			// its own field and name.
			get 
			{ 
				return this._columnMovingStart; 
			}
			set
			{
				this._columnMovingStart = value;
				this.MarkDirty ( "ColumnMovingStartRef" );
			}
			} private string _columnMovingStart;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnMovingRef")]
		public string ColumnMovingRef
		{
			// Unrelated to the Moving bool above. This string lives in _columnMoving and is
			// reported as "ColumnMovingRef".
			get 
			{ 
				return this._columnMoving; 
			}
			set
			{
				this._columnMoving = value;
				this.MarkDirty ( "ColumnMovingRef" );
			}
			} private string _columnMoving;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("columnMovingEndRef")]
		public string ColumnMovingEndRef
		{
			// The last of the three column moving strings. Setting it leaves the start and moving
			// strings as they were.
			get 
			{ 
				return this._columnMovingEnd; 
			}
			set
			{
				this._columnMovingEnd = value;
				this.MarkDirty ( "ColumnMovingEndRef" );
			}
			} private string _columnMovingEnd;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/gridKeydown)
		/// Event fired when a key is pressed on the grid.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("gridKeydownRef")]
		public string GridKeydownRef
		{
			// Stored as a plain string in _gridKeydown. Null is the starting value.
			get 
			{ 
				return this._gridKeydown; 
			}
			set
			{
				this._gridKeydown = value;
				this.MarkDirty ( "GridKeydownRef" );
			}
			} private string _gridKeydown;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowDragStartRef")]
		public string RowDragStartRef
		{
			// RowDragStartRef and RowDragEndRef are independent. Neither reads RowDraggable or
			// DragRowID.
			get 
			{ 
				return this._rowDragStart; 
			}
			set
			{
				this._rowDragStart = value;
				this.MarkDirty ( "RowDragStartRef" );
			}
			} private string _rowDragStart;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowDragEndRef")]
		public string RowDragEndRef
		{
			// Backed by _rowDragEnd and reported as "RowDragEndRef".
			get 
			{ 
				return this._rowDragEnd; 
			}
			set
			{
				this._rowDragEnd = value;
				this.MarkDirty ( "RowDragEndRef" );
			}
			} private string _rowDragEnd;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("gridCopyRef")]
		public string GridCopyRef
		{
			// Independent of ClipboardOptions. Setting this string does not touch the clipboard
			// options object.
			get 
			{ 
				return this._gridCopy; 
			}
			set
			{
				this._gridCopy = value;
				this.MarkDirty ( "GridCopyRef" );
			}
			} private string _gridCopy;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowToggleRef")]
		public string RowToggleRef
		{
			// A plain string in _rowToggle, stored without checking.
			get 
			{ 
				return this._rowToggle; 
			}
			set
			{
				this._rowToggle = value;
				this.MarkDirty ( "RowToggleRef" );
			}
			} private string _rowToggle;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowPinningRef")]
		public string RowPinningRef
		{
			// RowPinningRef and RowPinnedRef are separate fields, so setting one does not fill the
			// other.
			get 
			{ 
				return this._rowPinning; 
			}
			set
			{
				this._rowPinning = value;
				this.MarkDirty ( "RowPinningRef" );
			}
			} private string _rowPinning;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/rowPinned)
		/// Method that is invoked when row has been pinned/unpinned.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rowPinnedRef")]
		public string RowPinnedRef
		{
			// Backed by _rowPinned. It does not read the Pinning configuration.
			get 
			{ 
				return this._rowPinned; 
			}
			set
			{
				this._rowPinned = value;
				this.MarkDirty ( "RowPinnedRef" );
			}
			} private string _rowPinned;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/activeNodeChange)
		/// Fires when user navigates to another cell over the grid.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("activeNodeChangeRef")]
		public string ActiveNodeChangeRef
		{
			// Stored in _activeNodeChange and reported as "ActiveNodeChangeRef" on every
			// assignment.
			get 
			{ 
				return this._activeNodeChange; 
			}
			set
			{
				this._activeNodeChange = value;
				this.MarkDirty ( "ActiveNodeChangeRef" );
			}
			} private string _activeNodeChange;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("sortingExpressionsChangeRef")]
		public string SortingExpressionsChangeRef
		{
			// Independent of the SortingExpressions array. Assigning this string neither reads nor
			// replaces that array.
			get 
			{ 
				return this._sortingExpressionsChange; 
			}
			set
			{
				this._sortingExpressionsChange = value;
				this.MarkDirty ( "SortingExpressionsChangeRef" );
			}
			} private string _sortingExpressionsChange;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("toolbarExportingRef")]
		public string ToolbarExportingRef
		{
			// Unrelated to the Toolbar array in this class. Setting it changes only
			// _toolbarExporting.
			get 
			{ 
				return this._toolbarExporting; 
			}
			set
			{
				this._toolbarExporting = value;
				this.MarkDirty ( "ToolbarExportingRef" );
			}
			} private string _toolbarExporting;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/rangeSelected)
		/// Fires when a range is selected.
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("rangeSelectedRef")]
		public string RangeSelectedRef
		{
			// Stored in _rangeSelected. It does not read or change CellSelection.
			get 
			{ 
				return this._rangeSelected; 
			}
			set
			{
				this._rangeSelected = value;
				this.MarkDirty ( "RangeSelectedRef" );
			}
			} private string _rangeSelected;
		
		/// <summary Owner="WebGridBaseDirective">
		/// @igx-document jsprpdsc_
		/// @igx-document jsendsc_
		/// @igx-document jsobsrvble_(IgxWebGridBaseDirectiveComponent/rendered)
		/// Event that is fired when grid rendering is completed
		/// </summary>
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("renderedRef")]
		public string RenderedRef
		{
			// Stored in _rendered. Like every setter here, it marks the name even when the same
			// string is assigned again.
			get 
			{ 
				return this._rendered; 
			}
			set
			{
				this._rendered = value;
				this.MarkDirty ( "RenderedRef" );
			}
			} private string _rendered;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("dataChangingRef")]
		public string DataChangingRef
		{
			// DataChangingRef and DataChangedRef are separate strings, each with its own field and
			// MarkDirty name.
			get 
			{ 
				return this._dataChanging; 
			}
			set
			{
				this._dataChanging = value;
				this.MarkDirty ( "DataChangingRef" );
			}
			} private string _dataChanging;
		
		[System.Runtime.CompilerServices.NativePropertyAttribute]
		[System.Runtime.CompilerServices.ClientNameAttribute("dataChangedRef")]
		public string DataChangedRef
		{
			// This is the final property. It follows the same rule as the rest: write _dataChanged
			// first, then pass "DataChangedRef" to MarkDirty.
			get 
			{ 
				return this._dataChanged; 
			}
			set
			{
				this._dataChanged = value;
				this.MarkDirty ( "DataChangedRef" );
			}
			} private string _dataChanged;
	}
}

/*
 * Builds and registers the property metadata for the grid base directive with a
 * TypeDescriptionContext. The metadata is one string-to-string dictionary held in a static field,
 * so it is filled on first use and then shared by every context. FillMetadata first copies the
 * display-density base entries, then adds this type's own entries, then RegisterOtherMetadata
 * applies its overrides. Register calls EnsureMetadata, which marks the dictionary as seen in the
 * context and then registers each metadata class this grid's properties and events point to. Only
 * after that is the dictionary registered under the name "WebGridBaseDirective", and no
 * description constructor is registered for it here.
 */
namespace Infragistics.Controls.Description
{
    using System; 
    using System.Collections.Generic; 
    using System.ComponentModel; 
    using Infragistics;
    
    #pragma warning disable 1591

    public class WebGridBaseDirectiveDescriptionMetadata
    {
        /// <summary>
        /// Filled once per process and then reused as the same dictionary instance for every
        /// context, so the HasMetadata and MarkSeen checks in a context act on one object.
        /// </summary>
        private static Dictionary<string, string> _metadata = null;

        /// <summary>
        /// Runs last in FillMetadata, so its writes replace any earlier value for the same key; any
        /// key that must differ from the generated entries belongs here.
        /// </summary>
        private static void RegisterOtherMetadata(Dictionary<string, string> metadata) {
            // Replaces the "Boolean" written for AutoGenerate earlier in FillMetadata, so the
            // registered value is "*Boolean".
            metadata["AutoGenerate"] = "*Boolean";
        }
        /// <summary>
        /// Per context, the dependency cascade below runs at most once, because the second call for
        /// the same context takes the early return.
        /// </summary>
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            // The lazy fill happens only on the first call in the process; later calls, from this
            // or any other context, skip straight to the per-context check.
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            // If this context has already seen the dictionary, its dependencies were registered
            // before, so the cascade is skipped.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            // Marking comes before the dependent registrations. If a dependency's Register leads
            // back to this type, the mark is already in place when the check above runs, so the
            // cascade is not repeated.
            context.MarkSeen(_metadata);
			// Registers the metadata of every type named by an ExportedType entry or used as event
			// arguments, so the context can resolve these names when this type's metadata is read.
			WebDataCloneStrategyDescriptionMetadata.Register(context);
			WebGridClipboardOptionsDescriptionMetadata.Register(context);
			WebActionStripDescriptionMetadata.Register(context);
			WebGridResourceStringsDescriptionMetadata.Register(context);
			WebFilteringExpressionsTreeDescriptionMetadata.Register(context);
			WebPinningConfigDescriptionMetadata.Register(context);
			WebFilteringStrategyDescriptionMetadata.Register(context);
			WebGridSortingStrategyDescriptionMetadata.Register(context);
			WebSortingOptionsDescriptionMetadata.Register(context);
			WebSortingExpressionDescriptionMetadata.Register(context);
			WebOverlayOutletDirectiveDescriptionMetadata.Register(context);
			WebFilteringExpressionsTreeEventArgsDescriptionMetadata.Register(context);
			WebGridScrollEventArgsDescriptionMetadata.Register(context);
			VoidEventArgsDescriptionMetadata.Register(context);
			WebGridCellEventArgsDescriptionMetadata.Register(context);
			WebGridFormGroupCreatedEventArgsDescriptionMetadata.Register(context);
			WebGridValidationStatusEventArgsDescriptionMetadata.Register(context);
			WebRowSelectionEventArgsDescriptionMetadata.Register(context);
			WebColumnSelectionEventArgsDescriptionMetadata.Register(context);
			WebPinColumnCancellableEventArgsDescriptionMetadata.Register(context);
			WebPinColumnEventArgsDescriptionMetadata.Register(context);
			WebGridEditEventArgsDescriptionMetadata.Register(context);
			WebGridEditDoneEventArgsDescriptionMetadata.Register(context);
			WebColumnComponentEventArgsDescriptionMetadata.Register(context);
			WebSortingEventArgsDescriptionMetadata.Register(context);
			WebSortingExpressionEventArgsDescriptionMetadata.Register(context);
			WebFilteringEventArgsDescriptionMetadata.Register(context);
			WebPageEventArgsDescriptionMetadata.Register(context);
			WebRowDataEventArgsDescriptionMetadata.Register(context);
			WebColumnResizeEventArgsDescriptionMetadata.Register(context);
			WebColumnVisibilityChangingEventArgsDescriptionMetadata.Register(context);
			WebColumnVisibilityChangedEventArgsDescriptionMetadata.Register(context);
			WebColumnMovingStartEventArgsDescriptionMetadata.Register(context);
			WebColumnMovingEventArgsDescriptionMetadata.Register(context);
			WebColumnMovingEndEventArgsDescriptionMetadata.Register(context);
			WebGridKeydownEventArgsDescriptionMetadata.Register(context);
			WebRowDragStartEventArgsDescriptionMetadata.Register(context);
			WebRowDragEndEventArgsDescriptionMetadata.Register(context);
			WebGridClipboardEventEventArgsDescriptionMetadata.Register(context);
			WebRowToggleEventArgsDescriptionMetadata.Register(context);
			WebPinRowEventArgsDescriptionMetadata.Register(context);
			WebActiveNodeChangeEventArgsDescriptionMetadata.Register(context);
			WebGridToolbarExportEventArgsDescriptionMetadata.Register(context);
			WebGridSelectionRangeEventArgsDescriptionMetadata.Register(context);
			WebForOfDataChangingEventArgsDescriptionMetadata.Register(context);
        }

        /// <summary>
        /// Writes into the caller's dictionary instead of a new one, so a derived type's metadata
        /// class can call it first and then add or overwrite keys. Later writes to the same key
        /// win.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			// Base entries go in first so that any key this type also defines ends up with this
			// type's value.
			WebDisplayDensityBaseDescriptionMetadata.FillMetadata(metadata);
            // Keys starting with a double underscore describe the type itself, not one of its
            // properties.
            metadata["__qualifiedNameTS"] = "String:GridBaseDirective";
			metadata["__packageNameWC"] = "String:grids";
			 // Each property value starts with a kind, such as "Number", "String", "Boolean",
			 // "ExportedType", "Collection", "Array" or "Unknown", and then, after colons, the
			 // more specific type.
			 metadata["SnackbarDisplayTime"] = "Number:double"; 
			 metadata["AutoGenerate"] = "Boolean"; 
			 metadata["Moving"] = "Boolean"; 
			// Template and data reference entries start with a parenthesised prefix that pairs
			// "w:" and "wf:" each with a property name, followed by the reference kind.
			metadata["EmptyGridTemplateRef"] = "(w:EmptyGridTemplate,wf:EmptyGridTemplate)TemplateRef::object";
			metadata["AddRowEmptyTemplateRef"] = "(w:AddRowEmptyTemplate,wf:AddRowEmptyTemplate)TemplateRef::object";
			metadata["LoadingGridTemplateRef"] = "(w:LoadingGridTemplate,wf:LoadingGridTemplate)TemplateRef::object";
			 metadata["SummaryRowHeight"] = "Number:double"; 
			metadata["DataCloneStrategy"] = "ExportedType:WebDataCloneStrategy";
			metadata["ClipboardOptions"] = "ExportedType:WebGridClipboardOptions";
			 metadata["EvenRowCSS"] = "String"; 
			 metadata["OddRowCSS"] = "String"; 
			metadata["RowClassesRef"] = "(w:RowClasses,wf:RowClasses)DataRef::object";
			metadata["RowStylesRef"] = "(w:RowStyles,wf:RowStyles)DataRef::object";
			 metadata["PrimaryKey"] = "String"; 
			metadata["ActionStrip"] = "ExportedType:WebActionStrip";
			 // A key with the "@ngQueryList" suffix is a companion entry for the property before
			 // the "@", and its value is a plain name with no kind prefix.
			 metadata["ActionStrip@ngQueryList"] = "actionStrip"; 
			metadata["EmptyFilteredGridTemplateRef"] = "(w:EmptyFilteredGridTemplate,wf:EmptyFilteredGridTemplate)TemplateRef::object";
			metadata["EmptyGridDefaultTemplateRef"] = "(w:EmptyGridDefaultTemplate,wf:EmptyGridDefaultTemplate)TemplateRef::object";
			metadata["RowExpandedIndicatorTemplateRef"] = "(w:RowExpandedIndicatorTemplate,wf:RowExpandedIndicatorTemplate)TemplateRef::object";
			metadata["RowCollapsedIndicatorTemplateRef"] = "(w:RowCollapsedIndicatorTemplate,wf:RowCollapsedIndicatorTemplate)TemplateRef::object";
			metadata["HeaderExpandIndicatorTemplateRef"] = "(w:HeaderExpandIndicatorTemplate,wf:HeaderExpandIndicatorTemplate)TemplateRef::object";
			metadata["HeaderCollapseIndicatorTemplateRef"] = "(w:HeaderCollapseIndicatorTemplate,wf:HeaderCollapseIndicatorTemplate)TemplateRef::object";
			metadata["ExcelStyleHeaderIconTemplateRef"] = "(w:ExcelStyleHeaderIconTemplate,wf:ExcelStyleHeaderIconTemplate)TemplateRef::object";
			metadata["SortAscendingHeaderIconTemplateRef"] = "(w:SortAscendingHeaderIconTemplate,wf:SortAscendingHeaderIconTemplate)TemplateRef::object";
			metadata["SortDescendingHeaderIconTemplateRef"] = "(w:SortDescendingHeaderIconTemplate,wf:SortDescendingHeaderIconTemplate)TemplateRef::object";
			metadata["SortHeaderIconTemplateRef"] = "(w:SortHeaderIconTemplate,wf:SortHeaderIconTemplate)TemplateRef::object";
			 // Collection entries name the element type, the collection type and the element type
			 // again, separated by colons.
			 metadata["Toolbar"] = "Collection:WebGridToolbar:GridToolbarCollection:WebGridToolbar"; 
			 metadata["Toolbar@ngQueryList"] = "toolbar"; 
			 metadata["PaginationComponents"] = "Collection:WebPaginator:PaginatorCollection:WebPaginator"; 
			 metadata["PaginationComponents@ngQueryList"] = "paginationComponents"; 
			metadata["ResourceStrings"] = "ExportedType:WebGridResourceStrings";
			 // An "ExportedType:string:" entry takes an enum-like name. Its companion "@names" key
			 // lists the allowed names separated by semicolons, here the two names "And" and "Or".
			 metadata["FilteringLogic"] = "ExportedType:string:FilteringLogic"; 
			 metadata["FilteringLogic@names"] = "And;Or"; 
			metadata["FilteringExpressionsTree"] = "ExportedType:WebFilteringExpressionsTree";
			metadata["AdvancedFilteringExpressionsTree"] = "ExportedType:WebFilteringExpressionsTree";
			 metadata["Locale"] = "String"; 
			 metadata["PagingMode"] = "ExportedType:string:GridPagingMode"; 
			 metadata["PagingMode@names"] = "Local;Remote"; 
			 metadata["Paging"] = "Boolean"; 
			 metadata["Page"] = "Number:double"; 
			 metadata["PerPage"] = "Number:double"; 
			 metadata["HideRowSelectors"] = "Boolean"; 
			 metadata["RowDraggable"] = "Boolean"; 
			 metadata["ValidationTrigger"] = "ExportedType:string:GridValidationTrigger"; 
			 metadata["ValidationTrigger@names"] = "Change;Blur"; 
			 // DragRowID and RowHeight are recorded with the kind "Unknown" and no type after it.
			 metadata["DragRowID"] = "Unknown"; 
			 metadata["RowEditable"] = "Boolean"; 
			 metadata["RowHeight"] = "Unknown"; 
			 metadata["ColumnWidth"] = "String"; 
			 metadata["EmptyGridMessage"] = "String"; 
			 metadata["IsLoading"] = "Boolean"; 
			 metadata["ShouldGenerate"] = "Boolean"; 
			 metadata["EmptyFilteredGridMessage"] = "String"; 
			metadata["Pinning"] = "ExportedType:WebPinningConfig";
			 metadata["AllowFiltering"] = "Boolean"; 
			 metadata["AllowAdvancedFiltering"] = "Boolean"; 
			 metadata["FilterMode"] = "ExportedType:string:FilterMode"; 
			 metadata["FilterMode@names"] = "QuickFilter;ExcelStyleFilter"; 
			 metadata["SummaryPosition"] = "ExportedType:string:GridSummaryPosition"; 
			 metadata["SummaryPosition@names"] = "Top;Bottom"; 
			 metadata["SummaryCalculationMode"] = "ExportedType:string:GridSummaryCalculationMode"; 
			 metadata["SummaryCalculationMode@names"] = "RootLevelOnly;ChildLevelsOnly;RootAndChildLevels"; 
			 metadata["ShowSummaryOnCollapse"] = "Boolean"; 
			metadata["FilterStrategy"] = "ExportedType:WebFilteringStrategy";
			metadata["SortStrategy"] = "ExportedType:WebGridSortingStrategy";
			metadata["SortingOptions"] = "ExportedType:WebSortingOptions";
			metadata["SelectedRowsRef"] = "(w:SelectedRows,wf:SelectedRows)DataRef:object";
			metadata["DragIndicatorIconTemplateRef"] = "(w:DragIndicatorIconTemplate,wf:DragIndicatorIconTemplate)TemplateRef::object";
			// The array element entry names WebSortingExpressionDescription together with
			// SortingExpression.
			metadata["SortingExpressions"] = "Array:WebSortingExpressionDescription:SortingExpression";
			 metadata["BatchEditing"] = "Boolean"; 
			 metadata["CellSelection"] = "ExportedType:string:GridSelectionMode"; 
			 metadata["CellSelection@names"] = "None;Single;Multiple;MultipleCascade"; 
			 metadata["RowSelection"] = "ExportedType:string:GridSelectionMode"; 
			 metadata["RowSelection@names"] = "None;Single;Multiple;MultipleCascade"; 
			 metadata["ColumnSelection"] = "ExportedType:string:GridSelectionMode"; 
			 metadata["ColumnSelection@names"] = "None;Single;Multiple;MultipleCascade"; 
			 metadata["IsPivot"] = "Boolean"; 
			metadata["Outlet"] = "ExportedType:WebOverlayOutletDirective";
			 metadata["Columns"] = "Collection:WebColumn:ColumnCollection:WebColumn"; 
			 metadata["Columns@ngQueryList"] = "columnList"; 
			 metadata["TotalRecords"] = "Number:double"; 
			 metadata["HasVisibleColumns"] = "Boolean"; 
			 metadata["SelectRowOnClick"] = "Boolean"; 
			// Event entries use the form "EventRef::" followed by the event name in camel case and
			// ":customEvent". The property key is the event name in Pascal case with "Ref"
			// appended.
			metadata["FilteringExpressionsTreeChangeRef"] = "EventRef::filteringExpressionsTreeChange:customEvent";
			metadata["AdvancedFilteringExpressionsTreeChangeRef"] = "EventRef::advancedFilteringExpressionsTreeChange:customEvent";
			metadata["GridScrollRef"] = "EventRef::gridScroll:customEvent";
			metadata["PageChangeRef"] = "EventRef::pageChange:customEvent";
			metadata["PerPageChangeRef"] = "EventRef::perPageChange:customEvent";
			metadata["CellClickRef"] = "EventRef::cellClick:customEvent";
			metadata["FormGroupCreatedRef"] = "EventRef::formGroupCreated:customEvent";
			metadata["ValidationStatusChangeRef"] = "EventRef::validationStatusChange:customEvent";
			metadata["SelectedRef"] = "EventRef::selected:customEvent";
			metadata["RowSelectionChangingRef"] = "EventRef::rowSelectionChanging:customEvent";
			metadata["ColumnSelectionChangingRef"] = "EventRef::columnSelectionChanging:customEvent";
			metadata["ColumnPinRef"] = "EventRef::columnPin:customEvent";
			metadata["ColumnPinnedRef"] = "EventRef::columnPinned:customEvent";
			metadata["CellEditEnterRef"] = "EventRef::cellEditEnter:customEvent";
			metadata["CellEditExitRef"] = "EventRef::cellEditExit:customEvent";
			metadata["CellEditRef"] = "EventRef::cellEdit:customEvent";
			metadata["CellEditDoneRef"] = "EventRef::cellEditDone:customEvent";
			metadata["RowEditEnterRef"] = "EventRef::rowEditEnter:customEvent";
			metadata["RowEditRef"] = "EventRef::rowEdit:customEvent";
			metadata["RowEditDoneRef"] = "EventRef::rowEditDone:customEvent";
			metadata["RowEditExitRef"] = "EventRef::rowEditExit:customEvent";
			metadata["ColumnInitRef"] = "EventRef::columnInit:customEvent";
			metadata["SortingRef"] = "EventRef::sorting:customEvent";
			metadata["SortingDoneRef"] = "EventRef::sortingDone:customEvent";
			metadata["FilteringRef"] = "EventRef::filtering:customEvent";
			metadata["FilteringDoneRef"] = "EventRef::filteringDone:customEvent";
			metadata["PagingDoneRef"] = "EventRef::pagingDone:customEvent";
			metadata["RowAddedRef"] = "EventRef::rowAdded:customEvent";
			metadata["RowDeletedRef"] = "EventRef::rowDeleted:customEvent";
			metadata["RowDeleteRef"] = "EventRef::rowDelete:customEvent";
			metadata["RowAddRef"] = "EventRef::rowAdd:customEvent";
			metadata["ColumnResizedRef"] = "EventRef::columnResized:customEvent";
			metadata["ContextMenuRef"] = "EventRef::contextMenu:customEvent";
			metadata["DoubleClickRef"] = "EventRef::doubleClick:customEvent";
			metadata["ColumnVisibilityChangingRef"] = "EventRef::columnVisibilityChanging:customEvent";
			metadata["ColumnVisibilityChangedRef"] = "EventRef::columnVisibilityChanged:customEvent";
			metadata["ColumnMovingStartRef"] = "EventRef::columnMovingStart:customEvent";
			metadata["ColumnMovingRef"] = "EventRef::columnMoving:customEvent";
			metadata["ColumnMovingEndRef"] = "EventRef::columnMovingEnd:customEvent";
			metadata["GridKeydownRef"] = "EventRef::gridKeydown:customEvent";
			metadata["RowDragStartRef"] = "EventRef::rowDragStart:customEvent";
			metadata["RowDragEndRef"] = "EventRef::rowDragEnd:customEvent";
			metadata["GridCopyRef"] = "EventRef::gridCopy:customEvent";
			metadata["RowToggleRef"] = "EventRef::rowToggle:customEvent";
			metadata["RowPinningRef"] = "EventRef::rowPinning:customEvent";
			metadata["RowPinnedRef"] = "EventRef::rowPinned:customEvent";
			metadata["ActiveNodeChangeRef"] = "EventRef::activeNodeChange:customEvent";
			metadata["SortingExpressionsChangeRef"] = "EventRef::sortingExpressionsChange:customEvent";
			metadata["ToolbarExportingRef"] = "EventRef::toolbarExporting:customEvent";
			metadata["RangeSelectedRef"] = "EventRef::rangeSelected:customEvent";
			metadata["RenderedRef"] = "EventRef::rendered:customEvent";
			metadata["DataChangingRef"] = "EventRef::dataChanging:customEvent";
			metadata["DataChangedRef"] = "EventRef::dataChanged:customEvent";
 			// Must stay the last call so its overrides land on top of the generated entries above.
 			RegisterOtherMetadata(metadata);
        }

        /// <summary>
        /// Registers the WebGridBaseDirectiveDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // Fills the static dictionary if needed and registers dependencies before the
            // dictionary itself is registered.
            EnsureMetadata(context);
            // Runs on every call, even when EnsureMetadata returned early, so registering again in
            // the same context passes the same shared dictionary again.
            context.Register("WebGridBaseDirective", _metadata);
        }
    }
}

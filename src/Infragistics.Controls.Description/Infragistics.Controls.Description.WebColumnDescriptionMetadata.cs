/*
 * Describes WebColumn for a TypeDescriptionContext. It fills one shared dictionary that maps each
 * WebColumnDescription property name to a type descriptor, plus type-level keys starting with
 * "__", then registers that dictionary and a factory under "WebColumn". On a context's first visit
 * it also registers the filtering operand, sorting strategy and pipe args types that the column's
 * properties refer to. WebColumnGroupDescriptionMetadata reuses FillMetadata to start its own
 * dictionary from these entries.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebColumnDescriptionMetadata
    {
        /// <summary>
        /// Built once per process on the first EnsureMetadata call, then shared by every context
        /// this type is registered in.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> _metadata;

        /// <summary>
        /// Runs last in FillMetadata, so these two keys also end up in any dictionary another class
        /// fills through FillMetadata. A group dictionary therefore keeps __qualifiedNameNG as
        /// "String:Column", because the group never overwrites it.
        /// </summary>
        private static void RegisterOtherMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameNG"] = "String:Column";
            metadata["__tagNameWCSubstitutable"] = "String:igc-column-group,igc-column-layout";
        }

        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new System.Collections.Generic.Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // A context that already reports this dictionary returns here, skipping only the three
            // dependent registrations. Register still adds the factory and the dictionary after
            // this returns.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            // Marked before the dependent Register calls, so the mark is already in place if any
            // of them leads back to this method for the same context.
            context.MarkSeen(_metadata);
            Infragistics.Controls.Description.WebFilteringOperandDescriptionMetadata.Register(context);
			Infragistics.Controls.Description.WebSortingStrategyDescriptionMetadata.Register(context);
			Infragistics.Controls.Description.WebColumnPipeArgsDescriptionMetadata.Register(context);
        }

        /// <summary>
        /// Writes into the dictionary it is given rather than into _metadata. This lets the group
        /// metadata fill its own dictionary and then overwrite keys.
        /// </summary>
        internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:Column";
            metadata["__tagNameWC"] = "String:igc-column";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__manageCollectionInMarkup"] = "Boolean";
            metadata["Field"] = "String";
            metadata["Header"] = "String";
            metadata["Title"] = "String";
            metadata["Sortable"] = "Boolean";
            metadata["Selectable"] = "Boolean";
            metadata["Groupable"] = "Boolean";
            metadata["Editable"] = "Boolean";
            metadata["Filterable"] = "Boolean";
            metadata["Resizable"] = "Boolean";
            metadata["AutosizeHeader"] = "Boolean";
            metadata["HasSummary"] = "Boolean";
            metadata["Hidden"] = "Boolean";
            metadata["Selected"] = "Boolean";
            metadata["DisableHiding"] = "Boolean";
            metadata["DisablePinning"] = "Boolean";
            metadata["Movable"] = "Boolean";
            metadata["Width"] = "String";
            metadata["AutoSize"] = "Number:double";
            metadata["MaxWidth"] = "String";
            metadata["HeaderClasses"] = "String";
            metadata["HeaderStyles"] = "Unknown";
            metadata["HeaderGroupClasses"] = "String";
            metadata["HeaderGroupStyles"] = "Unknown";
            metadata["CellClassesRef"] = "(w:CellClasses,wf:CellClasses)DataRef::object";
            metadata["CellStylesRef"] = "(w:CellStyles,wf:CellStyles)DataRef::object";
            metadata["FilteringIgnoreCase"] = "Boolean";
            metadata["SortingIgnoreCase"] = "Boolean";
            metadata["Searchable"] = "Boolean";
            metadata["DataType"] = "ExportedType:string:GridColumnDataType";
            // A semicolon-separated list of eight names, kept under its own "@names" key next to
            // DataType's descriptor.
            metadata["DataType@names"] = "String;Number;Boolean;Date;DateTime;Time;Currency;Percent";
            metadata["RowEnd"] = "Number:double";
            metadata["ColEnd"] = "Number:double";
            metadata["RowStart"] = "Number:double";
            metadata["ColStart"] = "Number:double";
            metadata["AdditionalTemplateContext"] = "Unknown";
            metadata["CalcPixelWidth"] = "Number:double";
            metadata["MinWidth"] = "String";
            metadata["Pinned"] = "Boolean";
            metadata["Summaries"] = "Unknown";
            // These three ExportedType entries name the types whose metadata EnsureMetadata
            // registers.
            metadata["Filters"] = "ExportedType:WebFilteringOperand";
            metadata["SortStrategy"] = "ExportedType:WebSortingStrategy";
            metadata["SummaryTemplateRef"] = "(w:SummaryTemplate,wf:SummaryTemplate)TemplateRef::object";
            metadata["BodyTemplateRef"] = "(w:BodyTemplate,wf:BodyTemplate)TemplateRef::object";
            metadata["HeaderTemplateRef"] = "(w:HeaderTemplate,wf:HeaderTemplate)TemplateRef::object";
            metadata["InlineEditorTemplateRef"] = "(w:InlineEditorTemplate,wf:InlineEditorTemplate)TemplateRef::object";
            metadata["ErrorTemplateRef"] = "(w:ErrorTemplate,wf:ErrorTemplate)TemplateRef::object";
            metadata["FilterCellTemplateRef"] = "(w:FilterCellTemplate,wf:FilterCellTemplate)TemplateRef::object";
            metadata["VisibleWhenCollapsed"] = "Boolean";
            metadata["PipeArgs"] = "ExportedType:WebColumnPipeArgs";
            metadata["Collapsible"] = "Boolean";
            metadata["Expanded"] = "Boolean";
            metadata["DefaultWidth"] = "String";
            metadata["WidthSetByUser"] = "Boolean";
            metadata["ParentColumn"] = "(wc:Parent)Unknown";
        
            RegisterOtherMetadata(metadata);
        }

        /// <summary>
        /// EnsureMetadata runs first, so _metadata is non-null when it is handed to
        /// context.Register. The "WebColumn" key equals WebColumnDescription.Type.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor("WebColumn", () => new Infragistics.Controls.Description.WebColumnDescription());
            context.Register("WebColumn", _metadata);
        }
    }
}

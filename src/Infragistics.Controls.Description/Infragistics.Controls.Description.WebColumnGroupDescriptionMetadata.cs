/*
 * Builds WebColumnGroup's metadata as a copy of WebColumn's entries, with group-specific keys
 * overwritten and added. It then registers the result with a factory in a TypeDescriptionContext.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebColumnGroupDescriptionMetadata
    {
        /// <summary>
        /// A separate dictionary from WebColumnDescriptionMetadata's, so overwriting keys here
        /// leaves the column's entries unchanged.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> _metadata;

        /// <summary>
        /// Like the column version, this registers its nested types, so the base column is
        /// available whether or not registration goes through the module.
        /// </summary>
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new System.Collections.Generic.Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // As in the column metadata, a context that already reports this dictionary skips only
            // the WebColumn registration below.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
            Infragistics.Controls.Description.WebColumnDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            // Column entries go in first so the lines below can replace them. For example,
            // __qualifiedNameTS ends as "String:ColumnGroup" and __tagNameWC as
            // "String:igc-column-group", while __qualifiedNameNG stays "String:Column".
            Infragistics.Controls.Description.WebColumnDescriptionMetadata.FillMetadata(metadata);
        
            metadata["__qualifiedNameTS"] = "String:ColumnGroup";
            metadata["__tagNameWC"] = "String:igc-column-group";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__manageCollectionInMarkup"] = "Boolean";
            // Children's descriptor names WebColumn as the element type, matching the
            // WebColumnDescription[] property.
            metadata["Children"] = "Collection:WebColumn:ColumnCollection:WebColumn";
            metadata["CollapsibleIndicatorTemplateRef"] = "(w:CollapsibleIndicatorTemplate,wf:CollapsibleIndicatorTemplate)TemplateRef::object";
        }

        /// <summary>
        /// Registers under "WebColumnGroup", the value that WebColumnGroupDescription.Type returns.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor("WebColumnGroup", () => new Infragistics.Controls.Description.WebColumnGroupDescription());
            context.Register("WebColumnGroup", _metadata);
        }
    }
}

/*
 * Builds the metadata for WebColumnExportingEventArgsDetail by starting from the base event-args
 * detail entries and adding its own. It then registers the result with a factory in a
 * TypeDescriptionContext, and a context's first visit also registers WebGridType, which the Grid
 * entry names.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebColumnExportingEventArgsDetailDescriptionMetadata
    {
        private static System.Collections.Generic.Dictionary<string, string> _metadata;

        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new System.Collections.Generic.Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
            Infragistics.Controls.Description.WebGridTypeDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            // The base entries go in first, so the assignments below overwrite any key the base
            // also sets; reversing the order would let base values win.
            Infragistics.Controls.Description.WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
        
            metadata["__qualifiedNameTS"] = "String:ColumnExportingEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Header"] = "String";
            metadata["Field"] = "String";
            metadata["ColumnIndex"] = "Number:double";
            metadata["Cancel"] = "Boolean";
            metadata["SkipFormatter"] = "Boolean";
            metadata["Grid"] = "ExportedType:WebGridType";
        
        }

        /// <summary>
        /// EnsureMetadata must run first, because _metadata is null until it does and
        /// context.Register would otherwise receive null.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor("WebColumnExportingEventArgsDetail", () => new Infragistics.Controls.Description.WebColumnExportingEventArgsDetailDescription());
            context.Register("WebColumnExportingEventArgsDetail", _metadata);
        }
    }
}

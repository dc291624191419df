/*
 * Builds the WebColumnExportingEventArgs metadata dictionary once per process and registers it,
 * with a factory, in a TypeDescriptionContext. On a context's first visit it also registers the
 * detail type that the Detail entry names.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebColumnExportingEventArgsDescriptionMetadata
    {
        private static System.Collections.Generic.Dictionary<string, string> _metadata;

        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new System.Collections.Generic.Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // When the context already reports this dictionary, only the detail registration is
            // skipped. Register still adds this type's factory and metadata.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
            Infragistics.Controls.Description.WebColumnExportingEventArgsDetailDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:ColumnExportingEventArgs";
            // This entry is present here but not in the WebColumnComponentEventArgs metadata, so
            // the two event-args types differ by this key.
            metadata["__isPlainObject"] = "Boolean";
            metadata["Detail"] = "ExportedType:WebColumnExportingEventArgsDetail";
        
        }

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor("WebColumnExportingEventArgs", () => new Infragistics.Controls.Description.WebColumnExportingEventArgsDescription());
            context.Register("WebColumnExportingEventArgs", _metadata);
        }
    }
}

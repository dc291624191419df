/*
 * Builds the metadata dictionary for WebColumnComponentEventArgs once per process and registers
 * it, with a factory for the description, in a TypeDescriptionContext. Register calls
 * EnsureMetadata first, so the shared dictionary exists before it is handed to the context.
 * EnsureMetadata also registers WebColumn's metadata, because the Detail entry refers to that
 * type.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebColumnComponentEventArgsDescriptionMetadata
    {
        private static System.Collections.Generic.Dictionary<string, string> _metadata;

        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new System.Collections.Generic.Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // A context that already reports this dictionary skips only the dependent WebColumn
            // registration. Register still adds the factory and the dictionary after this returns.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
            Infragistics.Controls.Description.WebColumnDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:ColumnComponentEventArgs";
            metadata["Detail"] = "ExportedType:WebColumn";
        
        }

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor("WebColumnComponentEventArgs", () => new Infragistics.Controls.Description.WebColumnComponentEventArgsDescription());
            context.Register("WebColumnComponentEventArgs", _metadata);
        }
    }
}

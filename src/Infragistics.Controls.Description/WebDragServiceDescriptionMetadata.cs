/*
 * Registers the drag service type with a context. Its table holds only the qualified name
 * DragService, is built on first use, and is shared by every context. It is registered with a
 * WebDragServiceDescription constructor under WebDragService. There are no referenced types, so
 * EnsureMetadata only marks the table seen.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDragService Description type.
    /// </summary>
    public class WebDragServiceDescriptionMetadata
    {
        
        private static Dictionary<string, string> _metadata;



        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                            _metadata = new Dictionary<string, string>();

                            FillMetadata(_metadata);
            }

            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
        }


        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                        metadata["__qualifiedNameTS"] = "String:DragService";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDragService&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // Runs first because _metadata is null until EnsureMetadata creates it on the first
            // call.
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDragService",
                () => new WebDragServiceDescription());

            context.Register("WebDragService", _metadata);
        }
    }
}

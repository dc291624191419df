/*
 * Registers the base pane type with a context. The shared table holds only the qualified-name
 * entry, and no referenced types are registered. WebDocumentHostDescriptionMetadata reuses
 * FillMetadata to seed its own table before overwriting that entry.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockManagerPane Description type.
    /// </summary>
    public class WebDockManagerPaneDescriptionMetadata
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


        /// <summary>
        /// Internal and called directly by WebDocumentHostDescriptionMetadata on its own
        /// dictionary. It writes one key, which that caller then replaces with its own value.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                        metadata["__qualifiedNameTS"] = "String:DockManagerPane";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDockManagerPane&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockManagerPane",
                () => new WebDockManagerPaneDescription());

            context.Register("WebDockManagerPane", _metadata);
        }
    }
}

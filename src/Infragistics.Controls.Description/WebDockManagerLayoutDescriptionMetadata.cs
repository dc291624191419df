/*
 * Builds and registers the layout type's metadata: a table, built on first use and kept in a
 * static field, holding the qualified name plus entries for RootPane and FloatingPanes. It is
 * registered with a WebDockManagerLayoutDescription constructor under WebDockManagerLayout. For
 * each context, EnsureMetadata marks the table seen and registers WebSplitPane, the type both
 * properties refer to.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockManagerLayout Description type.
    /// </summary>
    public class WebDockManagerLayoutDescriptionMetadata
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

                                    // Other referenced types:

                                    // WebSplitPane
                                WebSplitPaneDescriptionMetadata.Register(context);
        }


        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                        metadata["__qualifiedNameTS"] = "String:DockManagerLayout";

                                metadata["RootPane"] = "ExportedType:WebSplitPane";

                        // FloatingPanes uses a Collection entry, matching its array-typed
                        // property. The single-valued RootPane uses ExportedType, and both name
                        // WebSplitPane.
                        metadata["FloatingPanes"] = "Collection:WebSplitPane:SplitPaneCollection:WebSplitPane";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDockManagerLayout&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // Must come first, because _metadata is still null until EnsureMetadata creates it on
            // the first call.
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockManagerLayout",
                () => new WebDockManagerLayoutDescription());

            context.Register("WebDockManagerLayout", _metadata);
        }
    }
}

/*
 * Builds the document host's metadata on top of the base pane's. FillMetadata first copies the
 * WebDockManagerPane entries, then overwrites the qualified name and adds Id, PaneType, RootPane
 * and Size. The table is created on first use and registered with a WebDocumentHostDescription
 * constructor under WebDocumentHost. For each context, EnsureMetadata marks it seen and registers
 * WebSplitPane for RootPane.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDocumentHost Description type.
    /// </summary>
    public class WebDocumentHostDescriptionMetadata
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
                // Worked case: the base writes __qualifiedNameTS as String:DockManagerPane, and
                // the next line replaces it with String:DocumentHost. Reversing the two steps
                // would leave the base value in place.
                WebDockManagerPaneDescriptionMetadata.FillMetadata(metadata);

                        metadata["__qualifiedNameTS"] = "String:DocumentHost";

                                        metadata["Id"] = "String";

                                            metadata["PaneType"] = "(wc:Type)ExportedType:string:DockManagerPaneType";
                            // Four semicolon-separated pane-type names.
                            metadata["PaneType@names"] = "SplitPane;ContentPane;TabGroupPane;DocumentHost";
                                            
                                            metadata["RootPane"] = "ExportedType:WebSplitPane";

                            // Number:double matches the double Size field in the description
                            // class.
                            metadata["Size"] = "Number:double";
        }

        /// <summary>
        /// Registers a description type named &quot;WebDocumentHost&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDocumentHost",
                () => new WebDocumentHostDescription());

            context.Register("WebDocumentHost", _metadata);
        }
    }
}

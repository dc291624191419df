/*
 * Builds the dock-pane action's metadata by first copying the parent drag-action entries into the
 * table and then adding or replacing its own. It registers the table with a
 * WebDockPaneActionDescription constructor under WebDockPaneAction. The table is built on first
 * use. For each context, EnsureMetadata marks it seen and registers the docking indicator and pane
 * types that two of the properties refer to.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockPaneAction Description type.
    /// </summary>
    public class WebDockPaneActionDescriptionMetadata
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

                                    // WebDockingIndicator
                                WebDockingIndicatorDescriptionMetadata.Register(context);
                                    // WebDockManagerPane
                                WebDockManagerPaneDescriptionMetadata.Register(context);
        }


        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                // The parent entries are written first, so any key set below that the parent also
                // writes ends with this type's value, because the Dictionary indexer replaces an
                // existing key.
                WebPaneDragActionDescriptionMetadata.FillMetadata(metadata);

                        metadata["__qualifiedNameTS"] = "String:DockPaneAction";

                                        metadata["ActionType"] = "(wc:Type)ExportedType:string:PaneDragActionType";
                            // Four semicolon-separated names for ActionType.
                            metadata["ActionType@names"] = "FloatPane;MoveFloatingPane;DockPane;MoveTab";
                                            
                                            metadata["DockingIndicator"] = "ExportedType:WebDockingIndicator";

                        // TargetPane maps to WebDockManagerPane, which EnsureMetadata registers
                        // with the context.
                        metadata["TargetPane"] = "ExportedType:WebDockManagerPane";
        }

        /// <summary>
        /// Registers a description type named &quot;WebDockPaneAction&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockPaneAction",
                () => new WebDockPaneActionDescription());

            context.Register("WebDockPaneAction", _metadata);
        }
    }
}

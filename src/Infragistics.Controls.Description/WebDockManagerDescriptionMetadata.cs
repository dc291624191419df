/*
 * Supplies the dock manager's type metadata: a static table mapping property keys to type strings,
 * filled on first use. It also registers WebDockManagerDescription's constructor under the name
 * WebDockManager. Register has to run EnsureMetadata before context.Register, because the table is
 * created lazily and is still null before that first call. Within one context, EnsureMetadata
 * marks the table seen and then registers the five description types that the properties point to.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockManager Description type.
    /// </summary>
    public class WebDockManagerDescriptionMetadata
    {
        
        private static Dictionary<string, string> _metadata;



        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                            _metadata = new Dictionary<string, string>();

                            FillMetadata(_metadata);
            }

            // Returning here also skips the five referenced registrations. They run only on a call
            // where the context does not yet report this table.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            // The table is marked before the referenced types register. If HasMetadata reflects
            // MarkSeen, a registration chain that leads back to WebDockManager with this context
            // stops at the check above.
            context.MarkSeen(_metadata);

                                    // Other referenced types:

                                    // WebDockManagerLayout
                                WebDockManagerLayoutDescriptionMetadata.Register(context);
                                    // WebDockManagerPane
                                WebDockManagerPaneDescriptionMetadata.Register(context);
                                    // WebDockManagerPoint
                                WebDockManagerPointDescriptionMetadata.Register(context);
                                    // WebContentPane
                                WebContentPaneDescriptionMetadata.Register(context);
                                    // WebDockManagerResourceStrings
                                WebDockManagerResourceStringsDescriptionMetadata.Register(context);
        }


        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                        metadata["__qualifiedNameTS"] = "String:DockManager";

                                metadata["__tagNameWC"] = "String:igc-dockmanager";

                                                metadata["Layout"] = "ExportedType:WebDockManagerLayout";

                        metadata["DraggedPane"] = "ExportedType:WebDockManagerPane";

                        metadata["DropPosition"] = "ExportedType:WebDockManagerPoint";

                        metadata["ActivePane"] = "ExportedType:WebContentPane";

                            metadata["AllowMaximize"] = "Boolean";

                        // DraggedPane and MaximizedPane both map to WebDockManagerPane, so that
                        // one type's registration serves both keys.
                        metadata["MaximizedPane"] = "ExportedType:WebDockManagerPane";

                        metadata["ResourceStrings"] = "ExportedType:WebDockManagerResourceStrings";

                            metadata["AllowFloatingPanesResize"] = "Boolean";

                            metadata["DisableKeyboardNavigation"] = "Boolean";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDockManager&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockManager",
                () => new WebDockManagerDescription());

            context.Register("WebDockManager", _metadata);
        }
    }
}

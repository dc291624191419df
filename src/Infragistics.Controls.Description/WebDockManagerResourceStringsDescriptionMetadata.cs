/*
 * Describes the dock manager's resource strings type: nine plain String entries, one per label
 * property of WebDockManagerResourceStringsDescription, plus its qualified name. The table is
 * built on first use, shared by every context, and registered with a constructor under
 * WebDockManagerResourceStrings. No other types are referenced, so EnsureMetadata does nothing
 * beyond marking the table seen.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockManagerResourceStrings Description type.
    /// </summary>
    public class WebDockManagerResourceStringsDescriptionMetadata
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
                        metadata["__qualifiedNameTS"] = "String:DockManagerResourceStrings";

                            // Each key, from Close through Documents, spells the property name
                            // exactly as the description class passes it to MarkDirty.
                            metadata["Close"] = "String";

                            metadata["Pin"] = "String";

                            metadata["Unpin"] = "String";

                            metadata["Maximize"] = "String";

                            metadata["Minimize"] = "String";

                            metadata["MoreOptions"] = "String";

                            metadata["MoreTabs"] = "String";

                            metadata["Panes"] = "String";

                            metadata["Documents"] = "String";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDockManagerResourceStrings&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata has to run first because _metadata stays null until its first call,
            // and context.Register below passes that field.
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockManagerResourceStrings",
                () => new WebDockManagerResourceStringsDescription());

            context.Register("WebDockManagerResourceStrings", _metadata);
        }
    }
}

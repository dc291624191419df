/*
 * Provides the point type's metadata: a table with the qualified name DockManagerPoint and X and Y
 * entries typed Number:double. The table is built on first use and registered with a
 * WebDockManagerPointDescription constructor under WebDockManagerPoint. Points reference no other
 * description types, so EnsureMetadata only marks the table seen.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockManagerPoint Description type.
    /// </summary>
    public class WebDockManagerPointDescriptionMetadata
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
                        metadata["__qualifiedNameTS"] = "String:DockManagerPoint";

                            // Number:double matches the double type of the X and Y fields in the
                            // description class.
                            metadata["X"] = "Number:double";

                            metadata["Y"] = "Number:double";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDockManagerPoint&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            // Creates the table on first use so the Register call below never receives null.
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockManagerPoint",
                () => new WebDockManagerPointDescription());

            context.Register("WebDockManagerPoint", _metadata);
        }
    }
}

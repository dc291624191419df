/*
 * Builds one shared string-to-string table describing the display-density element and hands it,
 * with a constructor for WebDisplayDensityBaseElementDescription, to a TypeDescriptionContext.
 * Register calls EnsureMetadata first. That method fills the static table on first use. Then, for
 * each context that does not yet report the table, it marks the table seen and registers the
 * referenced density-changed event-args type. After that, Register adds the constructor and the
 * table under the name WebDisplayDensityBaseElement.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDisplayDensityBaseElement Description type.
    /// </summary>
    public class WebDisplayDensityBaseElementDescriptionMetadata
    {
        
        private static Dictionary<string, string> _metadata;



        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                            _metadata = new Dictionary<string, string>();

                            FillMetadata(_metadata);
            }

            // When the context already reports this table, the method returns before MarkSeen and
            // before the referenced-type registration. Those steps run only while HasMetadata is
            // false for it.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);

                                    // Other referenced types:

                                    // WebDensityChangedEventArgs
                                WebDensityChangedEventArgsDescriptionMetadata.Register(context);
        }


        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
                        metadata["__qualifiedNameTS"] = "String:DisplayDensityBaseElement";

                                metadata["__tagNameWC"] = "String:igc-display-density-base";

                                                metadata["DisplayDensity"] = "ExportedType:string:DisplayDensity";
                            // The @names entry lists the DisplayDensity names separated by
                            // semicolons, three here.
                            metadata["DisplayDensity@names"] = "Comfortable;Cosy;Compact";

                            metadata["OnDensityChangedRef"] = "EventRef::onDensityChanged:customEvent";

        }

        /// <summary>
        /// Registers a description type named &quot;WebDisplayDensityBaseElement&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDisplayDensityBaseElement",
                () => new WebDisplayDensityBaseElementDescription());

            context.Register("WebDisplayDensityBaseElement", _metadata);
        }
    }
}

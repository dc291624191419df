/*
 * Supplies the docking indicator's metadata: its qualified name, Position as an exported string
 * type with its list of names, and IsRoot as Boolean. The table is built on first use and
 * registered under WebDockingIndicator together with a constructor. There are no referenced types,
 * so for each context EnsureMetadata only marks the table seen.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    
    /// <summary>
    /// Type metadata for the WebDockingIndicator Description type.
    /// </summary>
    public class WebDockingIndicatorDescriptionMetadata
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
                        metadata["__qualifiedNameTS"] = "String:DockingIndicator";

                                        metadata["Position"] = "ExportedType:string:DockingIndicatorPosition";
                            // Nine semicolon-separated names, from Left to Center. In this string,
                            // each side is followed by its Outer form.
                            metadata["Position@names"] = "Left;OuterLeft;Right;OuterRight;Top;OuterTop;Bottom;OuterBottom;Center";
                                            
                                            metadata["IsRoot"] = "Boolean";
        }

        /// <summary>
        /// Registers a description type named &quot;WebDockingIndicator&quot; with the context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);

            context.RegisterDescriptionConstructor(
                "WebDockingIndicator",
                () => new WebDockingIndicatorDescription());

            context.Register("WebDockingIndicator", _metadata);
        }
    }
}

/*
 * Describes the payload of a grid edit event. Apart from its Type name and its metadata identity,
 * it adds nothing to the edit-done detail it inherits. Its metadata starts as a copy of the
 * edit-done detail's dictionary with the qualified name replaced. Registering it also registers
 * the edit-done detail, which in turn registers the cell, column and grid metadata.
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridEditEventArgsDetailDescription : WebGridEditDoneEventArgsDetailDescription
    {
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridEditEventArgsDetail";

        /// <summary>
        /// Overrides the inherited name so that instances of this class report
        /// "WebGridEditEventArgsDetail", matching Register.
        /// </summary>
        public override String Type 
        {
            get 
            { 
                return "WebGridEditEventArgsDetail"; 
            }
        }
        
        public WebGridEditEventArgsDetailDescription()
            : base()
        {
            
        }
    }

    public class WebGridEditEventArgsDetailDescriptionMetadata
    { 
        private static Dictionary<String, String> _metadata;
        /// <summary>
        /// The inherited property types are registered here by registering the edit-done detail's
        /// metadata class, which registers them.
        /// </summary>
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
        	{
        		_metadata = new Dictionary<String, String>();
        	    FillMetadata(_metadata);
        	}
        	if (context.HasMetadata(_metadata))
        	{
        		return;
        	}
        	context.MarkSeen(_metadata);
        	WebGridEditDoneEventArgsDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            // Example: the inherited call sets __qualifiedNameTS to
            // "String:GridEditDoneEventArgsDetail", and the next line overwrites it with
            // "String:GridEditEventArgsDetail". The RowID through Valid keys stay as inherited.
            WebGridEditDoneEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GridEditEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridEditEventArgsDetail", () => { return new WebGridEditEventArgsDetailDescription(); });
            context.Register("WebGridEditEventArgsDetail", _metadata);
        }
    }
}

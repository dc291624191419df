/*
 * Describes a grouping strategy as a sorting-strategy description under a different Type name,
 * with no properties of its own. Its metadata starts as a copy of the sorting strategy's
 * dictionary and then overrides the qualified-name and package keys. Register adds a constructor
 * and that dictionary under "WebGridGroupingStrategy".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridGroupingStrategyDescription : WebGridSortingStrategyDescription
    {
        public override String Type 
        {
            get 
            { 
                return "WebGridGroupingStrategy"; 
            }
        }
        
        public WebGridGroupingStrategyDescription()
            : base()
        {
            
        }
    }

    public class WebGridGroupingStrategyDescriptionMetadata
    { 
        private static Dictionary<String, String> _metadata;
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
        	// No sorting-strategy registration follows MarkSeen. The sorting metadata's keys are
        	// copied, but the sorting type itself is not registered with the context here.
        	context.MarkSeen(_metadata);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            // Copied first so that the three assignments below replace any keys with the same
            // name.
            WebGridSortingStrategyDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GridGroupingStrategy";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridGroupingStrategy", () => { return new WebGridGroupingStrategyDescription(); });
            context.Register("WebGridGroupingStrategy", _metadata);
        }
    }
}

/*
 * Describes an empty-template context that carries no properties of its own, only its Type name.
 * The metadata dictionary has just three keys, is built once per process and registers no other
 * types. Register adds a constructor and the dictionary under "WebGridEmptyTemplateContext".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridEmptyTemplateContextDescription : Description
    {
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridEmptyTemplateContext";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridEmptyTemplateContext"; 
            }
        }
        
        public WebGridEmptyTemplateContextDescription()
            : base()
        {
            
        }
    }

    public class WebGridEmptyTemplateContextDescriptionMetadata
    { 
        private static Dictionary<String, String> _metadata;
        /// <summary>
        /// When a context has already seen the dictionary, the early return skips only MarkSeen,
        /// since nothing else follows it.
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
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridEmptyTemplateContext";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The lambda returns a new instance on each invocation rather than a shared one.
            context.RegisterDescriptionConstructor("WebGridEmptyTemplateContext", () => { return new WebGridEmptyTemplateContextDescription(); });
            context.Register("WebGridEmptyTemplateContext", _metadata);
        }
    }
}

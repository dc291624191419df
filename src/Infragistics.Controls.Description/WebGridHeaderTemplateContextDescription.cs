/*
 * Describes a header template context whose single Implicit property refers to a header-type
 * description. The metadata dictionary is built once per process. The first time a context sees
 * it, the header-type metadata is registered as well. Register adds the constructor and the
 * dictionary under "WebGridHeaderTemplateContext".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridHeaderTemplateContextDescription : Description
    {
        private WebHeaderTypeDescription _implicit;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridHeaderTemplateContext";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridHeaderTemplateContext"; 
            }
        }
        
        public WebGridHeaderTemplateContextDescription()
            : base()
        {
            
        }
        
        [ClientName("implicit")]
        public WebHeaderTypeDescription Implicit
        {
            get
            {
                return _implicit;
            }
            set
            {
                _implicit = value;
                // Reports "Implicit" after the field is set, on every assignment.
                MarkDirty("Implicit");
            }
        }
    }

    public class WebGridHeaderTemplateContextDescriptionMetadata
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
        	context.MarkSeen(_metadata);
            // Registers the type named by the Implicit entry. Because MarkSeen runs first, a
            // registration chain that returns here does not recurse.
            WebHeaderTypeDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridHeaderTemplateContext";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Implicit"] = "ExportedType:WebHeaderType";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridHeaderTemplateContext", () => { return new WebGridHeaderTemplateContextDescription(); });
            // The constructor and metadata are registered on every call, while the header-type
            // dependency is added only when a context first sees this dictionary.
            context.Register("WebGridHeaderTemplateContext", _metadata);
        }
    }
}

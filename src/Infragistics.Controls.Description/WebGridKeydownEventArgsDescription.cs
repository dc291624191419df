/*
 * Wraps the keydown detail in a single Detail property for an event-argument description. The
 * metadata dictionary is built once per process. The first time a context sees it, the detail
 * type's metadata is registered too. Register adds the constructor and the dictionary under
 * "WebGridKeydownEventArgs".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridKeydownEventArgsDescription : Description
    {
        private WebGridKeydownEventArgsDetailDescription _detail;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridKeydownEventArgs";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridKeydownEventArgs"; 
            }
        }
        
        public WebGridKeydownEventArgsDescription()
            : base()
        {
            
        }
        
        [ClientName("detail")]
        public WebGridKeydownEventArgsDetailDescription Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                // Reports "Detail" after the field is set, even when the same detail is assigned
                // again.
                MarkDirty("Detail");
            }
        }
    }

    public class WebGridKeydownEventArgsDescriptionMetadata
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
        	// The dictionary is marked seen before the detail is registered. A nested registration
        	// that leads back here then returns at the HasMetadata check instead of recursing.
        	context.MarkSeen(_metadata);
            WebGridKeydownEventArgsDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridKeydownEventArgs";
            metadata["__isPlainObject"] = "Boolean";
            // Names the detail type by its registered name, matching the registration in
            // EnsureMetadata.
            metadata["Detail"] = "ExportedType:WebGridKeydownEventArgsDetail";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridKeydownEventArgs", () => { return new WebGridKeydownEventArgsDescription(); });
            context.Register("WebGridKeydownEventArgs", _metadata);
        }
    }
}

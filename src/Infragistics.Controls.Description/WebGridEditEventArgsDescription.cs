/*
 * Wraps the edit detail in a single Detail property for an event-argument description. The
 * metadata dictionary is built once per process. The first time a context sees it, the edit-detail
 * metadata is registered too, which in turn brings in the edit-done detail and its dependencies.
 * Register adds the constructor and the dictionary under "WebGridEditEventArgs".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridEditEventArgsDescription : Description
    {
        private WebGridEditEventArgsDetailDescription _detail;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridEditEventArgs";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridEditEventArgs"; 
            }
        }
        
        public WebGridEditEventArgsDescription()
            : base()
        {
            
        }
        
        [ClientName("detail")]
        public WebGridEditEventArgsDetailDescription Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                // Reports "Detail" after the field is set, on every assignment, including null.
                MarkDirty("Detail");
            }
        }
    }

    public class WebGridEditEventArgsDescriptionMetadata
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
        	// The dictionary is marked seen before the detail is registered. A registration chain
        	// that returns here then stops at the HasMetadata check instead of recursing.
        	context.MarkSeen(_metadata);
            WebGridEditEventArgsDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridEditEventArgs";
            metadata["__isPlainObject"] = "Boolean";
            // Names the detail type by its registered name, matching the registration in
            // EnsureMetadata.
            metadata["Detail"] = "ExportedType:WebGridEditEventArgsDetail";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridEditEventArgs", () => { return new WebGridEditEventArgsDescription(); });
            context.Register("WebGridEditEventArgs", _metadata);
        }
    }
}

/*
 * Wraps the form-group-created detail in a single Detail property for an event-argument
 * description. The metadata dictionary is built once per process. The first time a context sees
 * it, the detail type's metadata is registered too. Register adds the constructor and the
 * dictionary under "WebGridFormGroupCreatedEventArgs".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridFormGroupCreatedEventArgsDescription : Description
    {
        private WebGridFormGroupCreatedEventArgsDetailDescription _detail;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridFormGroupCreatedEventArgs";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridFormGroupCreatedEventArgs"; 
            }
        }
        
        public WebGridFormGroupCreatedEventArgsDescription()
            : base()
        {
            
        }
        
        [ClientName("detail")]
        public WebGridFormGroupCreatedEventArgsDetailDescription Detail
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

    public class WebGridFormGroupCreatedEventArgsDescriptionMetadata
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
        	// The dictionary is marked seen before the detail metadata is registered. A nested
        	// registration that leads back here then returns at the HasMetadata check instead of
        	// recursing.
        	context.MarkSeen(_metadata);
            WebGridFormGroupCreatedEventArgsDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridFormGroupCreatedEventArgs";
            metadata["__isPlainObject"] = "Boolean";
            // Names the detail type by its registered name, which is why EnsureMetadata registers
            // that type.
            metadata["Detail"] = "ExportedType:WebGridFormGroupCreatedEventArgsDetail";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridFormGroupCreatedEventArgs", () => { return new WebGridFormGroupCreatedEventArgsDescription(); });
            context.Register("WebGridFormGroupCreatedEventArgs", _metadata);
        }
    }
}

/*
 * Wraps the edit-done detail in a single Detail property for an event-argument description. The
 * metadata class builds a shared dictionary once. The first time a context sees that dictionary,
 * it also registers the detail type's metadata. Register then adds the constructor and the
 * dictionary under "WebGridEditDoneEventArgs".
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridEditDoneEventArgsDescription : Description
    {
        private WebGridEditDoneEventArgsDetailDescription _detail;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridEditDoneEventArgs";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridEditDoneEventArgs"; 
            }
        }
        
        public WebGridEditDoneEventArgsDescription()
            : base()
        {
            
        }
        
        [ClientName("detail")]
        public WebGridEditDoneEventArgsDetailDescription Detail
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

    public class WebGridEditDoneEventArgsDescriptionMetadata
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
        	// The dictionary is marked seen before the detail metadata is registered. If a nested
        	// registration leads back here, the HasMetadata check above returns early instead of
        	// recursing.
        	context.MarkSeen(_metadata);
            WebGridEditDoneEventArgsDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridEditDoneEventArgs";
            metadata["__isPlainObject"] = "Boolean";
            // Points Detail at the detail type by its registered name, which is why EnsureMetadata
            // registers that type as well.
            metadata["Detail"] = "ExportedType:WebGridEditDoneEventArgsDetail";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridEditDoneEventArgs", () => { return new WebGridEditDoneEventArgsDescription(); });
            context.Register("WebGridEditDoneEventArgs", _metadata);
        }
    }
}

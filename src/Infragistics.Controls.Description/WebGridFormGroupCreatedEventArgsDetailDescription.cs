/*
 * Describes the payload of a form-group-created event, which holds only an Owner of type
 * WebGridTypeDescription. The first time a context sees this type's dictionary, it also registers
 * the WebGridType metadata that Owner refers to. Register then adds the constructor and the
 * dictionary under "WebGridFormGroupCreatedEventArgsDetail". This class derives from Description
 * directly, unlike the edit details, so its metadata starts empty rather than from the base
 * event-detail keys.
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridFormGroupCreatedEventArgsDetailDescription : Description
    {
        private WebGridTypeDescription _owner;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridFormGroupCreatedEventArgsDetail";

        public virtual String Type 
        {
            get 
            { 
                return "WebGridFormGroupCreatedEventArgsDetail"; 
            }
        }
        
        public WebGridFormGroupCreatedEventArgsDetailDescription()
            : base()
        {
            
        }
        
        [ClientName("owner")]
        public WebGridTypeDescription Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
                // The owner reference is stored as given, and its property name is reported on
                // every assignment, including null.
                MarkDirty("Owner");
            }
        }
    }

    public class WebGridFormGroupCreatedEventArgsDetailDescriptionMetadata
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
            // Registered after MarkSeen, so a registration chain that comes back to this type
            // stops at the HasMetadata check.
            WebGridTypeDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridFormGroupCreatedEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Owner"] = "ExportedType:WebGridType";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The constructor and the metadata share the name that Type returns.
            context.RegisterDescriptionConstructor("WebGridFormGroupCreatedEventArgsDetail", () => { return new WebGridFormGroupCreatedEventArgsDetailDescription(); });
            context.Register("WebGridFormGroupCreatedEventArgsDetail", _metadata);
        }
    }
}

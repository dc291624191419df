/*
 * Describes a grid's data-bindable settings as two string references, DataRef and FilteredDataRef,
 * and passes each property's name to MarkDirty when it is set. The companion metadata class builds
 * a static dictionary that maps keys to type strings, once per process. Register then gives the
 * context a constructor for the description and that dictionary, both under "WebGridDataBindable",
 * which is also the value Type returns.
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridDataBindableDescription : Description
    {
        private String _dataRef;
        private String _filteredDataRef;

        /// <summary>
        /// Returns the same name that Register uses for the constructor and the metadata, so the
        /// two must change together.
        /// </summary>
        public virtual String Type 
        {
            get 
            { 
                return "WebGridDataBindable"; 
            }
        }
        
        public WebGridDataBindableDescription()
            : base()
        {
            
        }
        
        [ClientName("dataRef")]
        public String DataRef
        {
            get
            {
                return _dataRef;
            }
            set
            {
                // The field is written before MarkDirty runs, so the new value is already in place
                // when the property name is reported. There is no equality check, so assigning the
                // same value again still reports it.
                _dataRef = value;
                MarkDirty("DataRef");
            }
        }
    
        [ClientName("filteredDataRef")]
        public String FilteredDataRef
        {
            get
            {
                return _filteredDataRef;
            }
            set
            {
                _filteredDataRef = value;
                MarkDirty("FilteredDataRef");
            }
        }
    }

    public class WebGridDataBindableDescriptionMetadata
    { 
        private static Dictionary<String, String> _metadata;
        /// <summary>
        /// Builds the dictionary only on the first call in the process and reuses it afterwards. A
        /// context that already holds it ends the call early; otherwise the context marks it seen.
        /// This type registers no other metadata.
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
            metadata["__qualifiedNameTS"] = "String:GridDataBindable";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["DataRef"] = "(w:Data,wf:Data)DataRef:object";
            metadata["FilteredDataRef"] = "(w:FilteredData,wf:FilteredData)DataRef:object";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridDataBindable", () => { return new WebGridDataBindableDescription(); });
            context.Register("WebGridDataBindable", _metadata);
        }
    }
}

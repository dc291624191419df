/*
 * Describes a grid keydown event's payload on top of the base event-detail properties: the kind of
 * target as a string, the target itself and a Cancel flag. Setters store the value and report the
 * property name to MarkDirty. Its metadata copies the base event-detail keys, then adds its own,
 * including the list of allowed target-type names. No property refers to another exported
 * description, so EnsureMetadata registers nothing else.
 */
using Infragistics.Controls.Interactions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHide]
    [DontObfuscate]
    public class WebGridKeydownEventArgsDetailDescription : WebBaseEventArgsDetailDescription
    {
        /// <summary>
        /// Held as a plain string; the metadata lists the names it is expected to take.
        /// </summary>
        private String _targetType;
        private Object _target;
        private Boolean _cancel;
        [DontObfuscate]
        static private Boolean __marshalByValue = true;
        [DontObfuscate]
        static private String __marshalByValueAlias = "GridKeydownEventArgsDetail";

        public override String Type 
        {
            get 
            { 
                return "WebGridKeydownEventArgsDetail"; 
            }
        }
        
        public WebGridKeydownEventArgsDetailDescription()
            : base()
        {
            
        }
        
        [ClientName("targetType")]
        public String TargetType
        {
            get
            {
                return _targetType;
            }
            set
            {
                _targetType = value;
                MarkDirty("TargetType");
            }
        }
    
        [ClientName("target")]
        public Object Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
                MarkDirty("Target");
            }
        }
    
        [ClientName("cancel")]
        public Boolean Cancel
        {
            get
            {
                return _cancel;
            }
            set
            {
                _cancel = value;
                MarkDirty("Cancel");
            }
        }
    }

    public class WebGridKeydownEventArgsDetailDescriptionMetadata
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
        }
    
        internal static void FillMetadata(Dictionary<String, String> metadata)
        {
            // The base keys go in first so that the assignments below override any shared key.
            WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GridKeydownEventArgsDetail";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            // TargetType is recorded as a string-valued exported type. The next key lists its six
            // names, separated by semicolons, from DataCell to MasterDetailRow.
            metadata["TargetType"] = "ExportedType:string:GridKeydownTargetType";
            metadata["TargetType@names"] = "DataCell;SummaryCell;GroupRow;HierarchicalRow;HeaderCell;MasterDetailRow";
            // Target is typed Object and so is recorded as Unknown, like the Object-typed values
            // of the edit-done detail.
            metadata["Target"] = "Unknown";
            metadata["Cancel"] = "Boolean";
        }
    
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridKeydownEventArgsDetail", () => { return new WebGridKeydownEventArgsDetailDescription(); });
            // Runs on every Register call, even when EnsureMetadata returned early.
            context.Register("WebGridKeydownEventArgsDetail", _metadata);
        }
    }
}

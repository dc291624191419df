/*
 * Describes a grid clipboard event with a data reference and a cancel flag, and registers its
 * metadata. Setters store the value and call MarkDirty with the property name. The event has no
 * nested exported types, so EnsureMetadata only marks the dictionary as seen, and Register adds
 * the constructor and the dictionary under "WebGridClipboardEvent".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridClipboardEventDescription : Description
    {
        /// <summary>
        /// Both fields start unset, so DataRef is null and Cancel is false until assigned.
        /// </summary>
        private string _dataRef;
        private bool _cancel;

        /// <summary>
        /// Unlike the detail and event-args descriptions, this class declares no by-value alias
        /// fields.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebGridClipboardEvent";
            }
        }

        public WebGridClipboardEventDescription()
        {
            
        }

        /// <summary>
        /// Gets or sets the data that is provided for the clipboard event.
        /// </summary>
        [global::System.Runtime.CompilerServices.ClientNameAttribute("dataRef")]
        public string DataRef
        {
            get
            {
                return this._dataRef;
            }
            set
            {
                this._dataRef = value;
                // Marks "DataRef" dirty on every assignment, null included.
                this.MarkDirty("DataRef");
            }
        }

        /// <summary>
        /// Determines if the clipboard event is cancelled. Default value is false.
        /// </summary>
        [global::System.Runtime.CompilerServices.ClientNameAttribute("cancel")]
        public bool Cancel
        {
            get
            {
                return this._cancel;
            }
            set
            {
                this._cancel = value;
                // Setting Cancel to its current value still marks it dirty.
                this.MarkDirty("Cancel");
            }
        }
    }
    public class WebGridClipboardEventDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata = null;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridClipboardEvent";
			metadata["__packageNameWC"] = "String:grids";
			 // The value is the kind name "Boolean" alone, with no true or false.
			 metadata["__isPlainObject"] = "Boolean"; 
			// Its DataRef entry ends in ":object", unlike the cell identifier's RowIDRef.
			metadata["DataRef"] = "(w:Data,wf:Data)DataRef:object";
			 metadata["Cancel"] = "Boolean"; 
        }

        /// <summary>
        /// Registers the WebGridClipboardEventDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGridClipboardEvent", () => new WebGridClipboardEventDescription());
            context.Register("WebGridClipboardEvent", _metadata);
        }
    }
}

/*
 * Describes the detail payload of a grid clipboard event, with a data reference and a cancel flag,
 * and registers its metadata. The properties, setters and metadata keys are the same as those of
 * the clipboard event description; only the type name, the qualified name and the by-value alias
 * fields differ. EnsureMetadata only marks the dictionary as seen, since no dependent types are
 * named. Register then registers a constructor and the dictionary under
 * "WebGridClipboardEventDetail".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridClipboardEventDetailDescription : Description
    {
        /// <summary>
        /// The DataRef field holds a string, not the data object, and starts as null.
        /// </summary>
        private string _dataRef;
        private bool _cancel;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static bool __marshalByValue = true;

        /// <summary>
        /// Its value matches the name in the __qualifiedNameTS metadata entry below.
        /// </summary>
        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static string __marshalByValueAlias = "GridClipboardEventDetail";

        /// <summary>
        /// Unlike the cell event detail, this class extends Description directly, so Type is
        /// virtual here and not an override.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebGridClipboardEventDetail";
            }
        }

        public WebGridClipboardEventDetailDescription()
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
                // Records only the property name, not the old or new value.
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
                // The property name passed here is the C# name, not its client name "cancel".
                this.MarkDirty("Cancel");
            }
        }
    }
    public class WebGridClipboardEventDetailDescriptionMetadata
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

        /// <summary>
        /// Has no base FillMetadata call, so only these five keys are written.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridClipboardEventDetail";
			metadata["__packageNameWC"] = "String:grids";
			 metadata["__isPlainObject"] = "Boolean"; 
			metadata["DataRef"] = "(w:Data,wf:Data)DataRef:object";
			 metadata["Cancel"] = "Boolean"; 
        }

        /// <summary>
        /// Registers the WebGridClipboardEventDetailDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The registered factory is what creates this type when the
            // WebGridClipboardEventEventArgs metadata names it through its Detail entry.
            context.RegisterDescriptionConstructor("WebGridClipboardEventDetail", () => new WebGridClipboardEventDetailDescription());
            context.Register("WebGridClipboardEventDetail", _metadata);
        }
    }
}

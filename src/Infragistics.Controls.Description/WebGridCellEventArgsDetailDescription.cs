/*
 * Describes the detail payload of a grid cell event, which adds a Cell property to the inherited
 * base event detail, and registers its metadata. FillMetadata copies the base detail entries and
 * then adds or overwrites its own. EnsureMetadata marks the dictionary as seen in a context before
 * registering the WebCellType metadata that the Cell entry names. Register then registers a
 * constructor and the dictionary under "WebGridCellEventArgsDetail".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridCellEventArgsDetailDescription : WebBaseEventArgsDetailDescription
    {
        /// <summary>
        /// Holds null until Cell is set.
        /// </summary>
        private WebCellTypeDescription _cell;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static bool __marshalByValue = true;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static string __marshalByValueAlias = "GridCellEventArgsDetail";

        /// <summary>
        /// Overrides the base detail's Type, so code that reads Type through the base class still
        /// gets "WebGridCellEventArgsDetail".
        /// </summary>
        public override string Type
        {
            get
            {
                return "WebGridCellEventArgsDetail";
            }
        }

        public WebGridCellEventArgsDetailDescription()
        {
            
        }

        [global::System.Runtime.CompilerServices.ClientNameAttribute("cell")]
        public WebCellTypeDescription Cell
        {
            get
            {
                return this._cell;
            }
            set
            {
                this._cell = value;
                // Records "Cell" as changed on every assignment, with no check against the
                // previous value.
                this.MarkDirty("Cell");
            }
        }
    }
    public class WebGridCellEventArgsDetailDescriptionMetadata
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
			// The only dependency registered here is the cell type. Any types the inherited
			// entries need are not registered from this method.
			WebCellTypeDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			// The base entries come first, so the __qualifiedNameTS and other keys written below
			// replace any base values with the same key.
			WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:GridCellEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			 metadata["__isPlainObject"] = "Boolean"; 
			metadata["Cell"] = "ExportedType:WebCellType";
        }

        /// <summary>
        /// Registers the WebGridCellEventArgsDetailDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The type name passed here must match the Type property and the registered metadata
            // name, which are all "WebGridCellEventArgsDetail".
            context.RegisterDescriptionConstructor("WebGridCellEventArgsDetail", () => new WebGridCellEventArgsDetailDescription());
            context.Register("WebGridCellEventArgsDetail", _metadata);
        }
    }
}

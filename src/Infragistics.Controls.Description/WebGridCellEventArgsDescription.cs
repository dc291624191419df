/*
 * Describes grid cell event arguments as a single Detail property holding a
 * WebGridCellEventArgsDetailDescription, and registers their metadata. Register first lets
 * EnsureMetadata mark the metadata as seen and register the detail type's metadata. It then
 * registers a constructor and the dictionary under "WebGridCellEventArgs".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridCellEventArgsDescription : Description
    {
        /// <summary>
        /// Starts as null until Detail is assigned.
        /// </summary>
        private WebGridCellEventArgsDetailDescription _detail;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static bool __marshalByValue = true;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static string __marshalByValueAlias = "GridCellEventArgs";

        /// <summary>
        /// Virtual and not tied to any field, so every instance reports the same type name unless a
        /// subclass overrides it.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebGridCellEventArgs";
            }
        }

        public WebGridCellEventArgsDescription()
        {
            
        }

        [global::System.Runtime.CompilerServices.ClientNameAttribute("detail")]
        public WebGridCellEventArgsDetailDescription Detail
        {
            get
            {
                return this._detail;
            }
            set
            {
                this._detail = value;
                // MarkDirty runs after every assignment, even when the new value equals the old
                // one, and gets the property's C# name, not its client name "detail".
                this.MarkDirty("Detail");
            }
        }
    }
    public class WebGridCellEventArgsDescriptionMetadata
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
			// The Detail entry names WebGridCellEventArgsDetail, so that type's metadata is
			// registered together with this one.
			WebGridCellEventArgsDetailDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridCellEventArgs";
			 // Unlike the base directive, this metadata does not copy entries from another
			 // FillMetadata.
			 metadata["__isPlainObject"] = "Boolean"; 
			metadata["Detail"] = "ExportedType:WebGridCellEventArgsDetail";
        }

        /// <summary>
        /// Registers the WebGridCellEventArgsDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The factory makes a fresh, empty description on each call, and every property starts
            // at its default.
            context.RegisterDescriptionConstructor("WebGridCellEventArgs", () => new WebGridCellEventArgsDescription());
            context.Register("WebGridCellEventArgs", _metadata);
        }
    }
}

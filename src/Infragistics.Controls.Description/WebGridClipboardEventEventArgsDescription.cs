/*
 * Describes grid clipboard event arguments as a single Detail property, and registers their
 * metadata. When EnsureMetadata runs for a context that has not seen this dictionary, it marks it
 * and then registers the clipboard event detail metadata that the Detail entry names. Register
 * then adds a constructor and the dictionary under "WebGridClipboardEventEventArgs".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridClipboardEventEventArgsDescription : Description
    {
        /// <summary>
        /// Stays null until Detail is assigned, and the getter returns null in that case.
        /// </summary>
        private WebGridClipboardEventDetailDescription _detail;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static bool __marshalByValue = true;

        [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
        private static string __marshalByValueAlias = "GridClipboardEventEventArgs";

        /// <summary>
        /// Virtual, with the fixed name that matches the registration name in Register.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebGridClipboardEventEventArgs";
            }
        }

        public WebGridClipboardEventEventArgsDescription()
        {
            
        }

        [global::System.Runtime.CompilerServices.ClientNameAttribute("detail")]
        public WebGridClipboardEventDetailDescription Detail
        {
            get
            {
                return this._detail;
            }
            set
            {
                this._detail = value;
                // Marks "Detail" dirty even when null or the current instance is assigned.
                this.MarkDirty("Detail");
            }
        }
    }
    public class WebGridClipboardEventEventArgsDescriptionMetadata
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
			// Marking as seen first and registering the dependency second follows the same order
			// as the other metadata classes.
			WebGridClipboardEventDetailDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            // Unlike the cell event arguments, no __isPlainObject entry is written here.
            metadata["__qualifiedNameTS"] = "String:GridClipboardEventEventArgs";
			metadata["Detail"] = "ExportedType:WebGridClipboardEventDetail";
        }

        /// <summary>
        /// Registers the WebGridClipboardEventEventArgsDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The constructor and metadata are registered again on each call, even when
            // EnsureMetadata returned early.
            context.RegisterDescriptionConstructor("WebGridClipboardEventEventArgs", () => new WebGridClipboardEventEventArgsDescription());
            context.Register("WebGridClipboardEventEventArgs", _metadata);
        }
    }
}

/*
 * Describes grid clipboard options as a type with no properties and registers its metadata, which
 * holds only the qualified name. Register, called for example from the base directive's cascade,
 * marks the dictionary as seen, then registers a constructor and the dictionary under
 * "WebGridClipboardOptions".
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic; 
    using System.Runtime.CompilerServices; 
    using System; 
    
    #pragma warning disable 1591

    [global::System.Runtime.CompilerServices.DontHideAttribute]
    [global::System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class WebGridClipboardOptionsDescription : Description
    {
        /// <summary>
        /// The only member this class adds is the fixed type name.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebGridClipboardOptions";
            }
        }

        public WebGridClipboardOptionsDescription()
        {
            
        }
    }
    public class WebGridClipboardOptionsDescriptionMetadata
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
        /// Only __qualifiedNameTS is written, so the registered dictionary holds a single entry.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridClipboardOptions";
        }

        /// <summary>
        /// Registers the WebGridClipboardOptionsDescription type within the description context.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // The factory returns a new instance with nothing to set, since the class has no
            // properties.
            context.RegisterDescriptionConstructor("WebGridClipboardOptions", () => new WebGridClipboardOptionsDescription());
            context.Register("WebGridClipboardOptions", _metadata);
        }
    }
}

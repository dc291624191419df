/*
 * Lazily builds the metadata for toggle view event arguments in a static dictionary, flags the
 * type as a plain object and types Detail as the detail description. It then registers the
 * dictionary with a factory.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToggleViewEventArgsDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // Only on a call where HasMetadata is false does the method mark the dictionary seen
            // and register the detail type's metadata.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebToggleViewEventArgsDetailDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:ToggleViewEventArgs";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Detail"] = "ExportedType:WebToggleViewEventArgsDetail";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToggleViewEventArgs", () => { return new WebToggleViewEventArgsDescription(); });
            context.Register("WebToggleViewEventArgs", _metadata);
        }
	}
}

/*
 * Lazily fills a static dictionary for cancelable toggle view event arguments, marks the type as a
 * plain object and points Detail at the detail type. Register adds the dictionary and a factory to
 * a context.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToggleViewCancelableEventArgsDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // The detail type's metadata is registered only on a call where HasMetadata is false,
            // after this dictionary has been marked seen.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebToggleViewCancelableEventArgsDetailDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:ToggleViewCancelableEventArgs";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Detail"] = "ExportedType:WebToggleViewCancelableEventArgsDetail";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToggleViewCancelableEventArgs", () => { return new WebToggleViewCancelableEventArgsDescription(); });
            context.Register("WebToggleViewCancelableEventArgs", _metadata);
        }
	}
}

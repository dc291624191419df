/*
 * Builds the cancelable toggle view detail metadata once, starting from the cancelable browser
 * event detail entries. It registers the result with a factory for the description.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToggleViewCancelableEventArgsDetailDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // No dependency is registered here, although the base type's entries are copied in
            // through FillMetadata.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			// The base entries come first, so the three keys written after them replace any
			// entries of the same name, such as an inherited __qualifiedNameTS.
			WebCancelableBrowserEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:ToggleViewCancelableEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToggleViewCancelableEventArgsDetail", () => { return new WebToggleViewCancelableEventArgsDetailDescription(); });
            context.Register("WebToggleViewCancelableEventArgsDetail", _metadata);
        }
	}
}

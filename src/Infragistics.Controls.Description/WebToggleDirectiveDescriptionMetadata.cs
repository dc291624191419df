/*
 * Builds the toggle directive metadata once in a static dictionary and registers it with a
 * description factory under "WebToggleDirective". On a call where HasMetadata is false, it also
 * registers the plain and the cancelable toggle view event argument types.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToggleDirectiveDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // Returning here when HasMetadata is true limits the two event argument registrations
            // to a call that first marks this dictionary seen.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebToggleViewEventArgsDescriptionMetadata.Register(context);
			WebToggleViewCancelableEventArgsDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:ToggleDirective";
			// Besides the TypeScript name, this type records a package name, grids.
			metadata["__packageNameWC"] = "String:grids";
			metadata["Id"] = "String";
			metadata["OpenedRef"] = "EventRef::opened:customEvent";
			metadata["OpeningRef"] = "EventRef::opening:customEvent";
			metadata["ClosedRef"] = "EventRef::closed:customEvent";
			metadata["ClosingRef"] = "EventRef::closing:customEvent";
			metadata["AppendedRef"] = "EventRef::appended:customEvent";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToggleDirective", () => { return new WebToggleDirectiveDescription(); });
            context.Register("WebToggleDirective", _metadata);
        }
	}
}

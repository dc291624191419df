/*
 * Builds the toggle view event detail metadata once, starting from the base event detail entries.
 * It adds its own name, package, plain-object flag and Id type, then registers the result with a
 * description factory.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToggleViewEventArgsDetailDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			// Base entries are written first, so the keys set below overwrite any inherited key of
			// the same name, such as __qualifiedNameTS.
			WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:ToggleViewEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Id"] = "String";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToggleViewEventArgsDetail", () => { return new WebToggleViewEventArgsDetailDescription(); });
            context.Register("WebToggleViewEventArgsDetail", _metadata);
        }
	}
}

/*
 * Registers the switch type with a context. Its static map is built once, starting from the
 * checkbox base map and then setting the switch's qualified name and tag name. EnsureMetadata
 * registers no other type.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSwitchDescriptionMetadata
    {
		private static Dictionary<string, string> _metadata;
		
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
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Filled first so the two switch entries below overwrite any value the base wrote
			// under the same key.
			WebCheckboxBaseDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:Switch";
			metadata["__tagNameWC"] = "String:igc-switch";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSwitch", () => { return new WebSwitchDescription(); });
            context.Register("WebSwitch", _metadata);
        }
    }
}

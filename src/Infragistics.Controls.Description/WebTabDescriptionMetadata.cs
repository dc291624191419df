/*
 * Registers the tab type with a context, using a static map built once and shared across contexts.
 * The map records the qualified name, the igc-tab tag name and three properties, and
 * EnsureMetadata registers no other type.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebTabDescriptionMetadata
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
			metadata["__qualifiedNameTS"] = "String:Tab";
			// The tag entry appears on the tab and switch maps but not on the tab event map.
			metadata["__tagNameWC"] = "String:igc-tab";
			metadata["Panel"] = "String";
			metadata["Selected"] = "Boolean";
			metadata["Disabled"] = "Boolean";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebTab", () => { return new WebTabDescription(); });
            context.Register("WebTab", _metadata);
        }
    }
}

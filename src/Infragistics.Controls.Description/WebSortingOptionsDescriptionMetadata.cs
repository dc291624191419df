/*
 * Registers the sorting options type with a context, using one static map built on the first call.
 * The map has no entries that name other exported types, so EnsureMetadata only marks the map seen
 * and registers no other type.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingOptionsDescriptionMetadata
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
			metadata["__qualifiedNameTS"] = "String:SortingOptions";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			// Unknown matches the object-typed Mode property, which accepts any value.
			metadata["Mode"] = "Unknown";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSortingOptions", () => { return new WebSortingOptionsDescription(); });
            context.Register("WebSortingOptions", _metadata);
        }
    }
}

/*
 * Registers the sorting strategy type. On the first call a static map is filled with its qualified
 * name, package and plain-object flag, and Register then adds a factory and the map to the
 * context. EnsureMetadata registers no further types because the map lists no properties.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingStrategyDescriptionMetadata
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
			metadata["__qualifiedNameTS"] = "String:SortingStrategy";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // Each call creates a new WebSortingStrategyDescription, while the map itself is
            // shared.
            context.RegisterDescriptionConstructor("WebSortingStrategy", () => { return new WebSortingStrategyDescription(); });
            context.Register("WebSortingStrategy", _metadata);
        }
    }
}

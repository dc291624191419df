/*
 * Registers the sorting event type with a context by pairing a lazily built static map with a
 * factory that creates WebSortingEventArgsDescription. The map's Detail entry names the detail
 * type, so the first time a context sees the map, EnsureMetadata also registers that detail type's
 * metadata.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebSortingEventArgsDescriptionMetadata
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
            // This runs before the detail registration, so the context already has this map
            // recorded when that nested call starts.
            context.MarkSeen(_metadata);
            WebSortingEventArgsDetailDescriptionMetadata.Register(context);

        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:SortingEventArgs";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Detail"] = "ExportedType:WebSortingEventArgsDetail";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebSortingEventArgs", () => { return new WebSortingEventArgsDescription(); });
            context.Register("WebSortingEventArgs", _metadata);
        }
    }
}

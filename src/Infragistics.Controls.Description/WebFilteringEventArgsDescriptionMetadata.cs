/*
 * Registers metadata for the filtering event args type. A static dictionary is filled once, and
 * registering this type also registers the detail type that its Detail entry names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFilteringEventArgsDescriptionMetadata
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
			// Marking comes before the detail type is registered, so the context is already marked
			// when that nested Register call runs.
			context.MarkSeen(_metadata);
			WebFilteringEventArgsDetailDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FilteringEventArgs";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Detail"] = "ExportedType:WebFilteringEventArgsDetail";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFilteringEventArgs", () => { return new WebFilteringEventArgsDescription(); });
			context.Register("WebFilteringEventArgs", _metadata);
		}
	}
}

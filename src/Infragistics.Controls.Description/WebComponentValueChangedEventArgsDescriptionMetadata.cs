/*
 * Builds the static type map for WebComponentValueChangedEventArgs once per process and hands it
 * to a TypeDescriptionContext together with a factory. Register runs EnsureMetadata first so the
 * map exists before it is passed on.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    public class WebComponentValueChangedEventArgsDescriptionMetadata
    {
		private static Dictionary<string, string> _metadata;
		
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            // When the context already has this map, only the MarkSeen step below is skipped.
            // Register still repeats both of its own context calls on every invocation.
            if (context.HasMetadata(_metadata))
            {
                return;
            }
            context.MarkSeen(_metadata);
        }
		
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:ComponentValueChangedEventArgs";
			metadata["Detail"] = "String";
		}

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebComponentValueChangedEventArgs", () => { return new WebComponentValueChangedEventArgsDescription(); });
            context.Register("WebComponentValueChangedEventArgs", _metadata);
        }
    }
}

/*
 * Builds the metadata for tab header connection event arguments once into a static dictionary. It
 * registers that dictionary with a context, together with a factory for the description.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTabHeaderConnectionEventArgsDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // When HasMetadata is true, the method returns before the two registrations below. The
            // content pane and header element metadata are registered only on a call that first
            // marks this dictionary seen.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
			WebContentPaneDescriptionMetadata.Register(context);
			WebTabHeaderElementDescriptionMetadata.Register(context);

        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:TabHeaderConnectionEventArgs";
			metadata["Pane"] = "ExportedType:WebContentPane";
			metadata["Element"] = "ExportedType:WebTabHeaderElement";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTabHeaderConnectionEventArgs", () => { return new WebTabHeaderConnectionEventArgsDescription(); });
            context.Register("WebTabHeaderConnectionEventArgs", _metadata);
        }
	}
}

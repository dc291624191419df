/*
 * Fills a static dictionary once with the toast's TypeScript name, its igc-toast tag name and the
 * types of its three properties. It then registers that dictionary and a description factory with
 * a context.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebToastDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // The toast refers to no other described types, so after this check there is nothing
            // further to register.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:Toast";
			metadata["__tagNameWC"] = "String:igc-toast";
			metadata["Open"] = "Boolean";
			metadata["DisplayTime"] = "Number:double";
			metadata["KeepOpen"] = "Boolean";

		}

        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebToast", () => { return new WebToastDescription(); });
            context.Register("WebToast", _metadata);
        }
	}
}

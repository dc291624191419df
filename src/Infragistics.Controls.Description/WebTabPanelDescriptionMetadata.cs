/*
 * Creates the tab panel metadata once in a static dictionary, holding only the TypeScript name and
 * the igc-tab-panel tag name. The dictionary is registered under "WebTabPanel".
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTabPanelDescriptionMetadata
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
			metadata["__qualifiedNameTS"] = "String:TabPanel";
			metadata["__tagNameWC"] = "String:igc-tab-panel";

		}

        /// <summary>
        /// EnsureMetadata runs first so _metadata is non-null when passed to context.Register. The
        /// factory lambda creates a new description each time it is invoked.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTabPanel", () => { return new WebTabPanelDescription(); });
            context.Register("WebTabPanel", _metadata);
        }
	}
}

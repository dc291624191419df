/*
 * Lazily builds a static dictionary holding only the TypeScript name for the theme controller. It
 * registers that dictionary, with a factory for the description, under "WebThemeController".
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebThemeControllerDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // No dependent types are registered, so the HasMetadata check only decides whether
            // MarkSeen is called.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:ThemeController";

		}

        /// <summary>
        /// Register always hands the context the same dictionary instance.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebThemeController", () => { return new WebThemeControllerDescription(); });
            context.Register("WebThemeController", _metadata);
        }
	}
}

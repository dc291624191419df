/*
 * Lazily builds the property-name to type-string map for ToolCommandArgument, then registers it
 * with a TypeDescriptionContext together with a factory for ToolCommandArgumentDescription.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolCommandArgumentDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata = null;

        #region Private Methods

        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // A context that reports this map as already seen returns early, so repeated
            // registration in the same context does no extra work, while a new context still gets
            // the map marked.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["ArgumentName"] = "String";
            // "Unknown" pairs with the object-typed Value property.
            metadata["Value"] = "Unknown";
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolCommandArgument", () => new ToolCommandArgumentDescription());
            context.Register("ToolCommandArgument", _metadata);
        }

        #endregion
    }
}

/*
 * Lazily builds the property-type map for ToolActionSeparator, which holds only the entries of
 * ToolActionDescriptionMetadata, and registers that map with a TypeDescriptionContext along with a
 * factory that creates ToolActionSeparatorDescription instances.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolActionSeparatorDescriptionMetadata
    {
        /// <summary>
        /// Shared by every context; it is built on the first EnsureMetadata call and reused
        /// afterwards.
        /// </summary>
        private static Dictionary<string, string> _metadata = null;

        #region Private Methods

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
            // The separator adds no keys of its own, so its map is exactly the base action's
            // entries.
            ToolActionDescriptionMetadata.FillMetadata(metadata);
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolActionSeparator", () => new ToolActionSeparatorDescription());
            context.Register("ToolActionSeparator", _metadata);
        }

        #endregion
    }
}

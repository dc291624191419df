/*
 * Registers the property-less ToolPanelContentRefreshedEventArgs type with a context, following
 * the same steps as the other metadata classes: build the map lazily, check whether the context
 * has seen it, then register the factory and map.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolPanelContentRefreshedEventArgsDescriptionMetadata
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

            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
        }

        /// <summary>
        /// Left empty because the type has no properties; Register still passes the empty map, so
        /// the context learns the name and the factory.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolPanelContentRefreshedEventArgs", () => new ToolPanelContentRefreshedEventArgsDescription());
            context.Register("ToolPanelContentRefreshedEventArgs", _metadata);
        }

        #endregion
    }
}

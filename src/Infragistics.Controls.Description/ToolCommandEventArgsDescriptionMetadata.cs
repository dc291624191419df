/*
 * Registers ToolCommandEventArgs with a context. It lazily builds a one-entry type map, and on a
 * context's first sight of that map it also registers ToolCommand, which in turn registers
 * ToolCommandArgument. It then adds the factory and the map.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolCommandEventArgsDescriptionMetadata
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
            // Needed because Command is typed "ExportedType:ToolCommand". This call pulls in the
            // whole command chain, first ToolCommand and then ToolCommandArgument.
            ToolCommandDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["Command"] = "ExportedType:ToolCommand";
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolCommandEventArgs", () => new ToolCommandEventArgsDescription());
            context.Register("ToolCommandEventArgs", _metadata);
        }

        #endregion
    }
}

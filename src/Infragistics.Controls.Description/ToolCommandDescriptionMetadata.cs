/*
 * Builds the ToolCommand type map once and registers it with a context along with a factory. The
 * first time a context sees this map, it also registers ToolCommandArgument, the item type of
 * ArgumentsList.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolCommandDescriptionMetadata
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

            // MarkSeen comes before the nested Register, so a later call for this same map within
            // the context stops at the HasMetadata check.
            context.MarkSeen(_metadata);
            // The argument items of ArgumentsList are built from this type.
            ToolCommandArgumentDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["CommandId"] = "String";
            // The collection string names ToolCommandArgument as its item type, which is why that
            // type is registered in EnsureMetadata.
            metadata["ArgumentsList"] = "Collection:ToolCommandArgument:ToolCommandArgumentCollection:ToolCommandArgument";
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolCommand", () => new ToolCommandDescription());
            context.Register("ToolCommand", _metadata);
        }

        #endregion
    }
}

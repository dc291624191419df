/*
 * Builds the ToolPanel type map once and registers it with a factory. On a context's first sight
 * of the map, it also registers ToolPanelContentRefreshedEventArgs and ToolCommandEventArgs. The
 * second of these brings in ToolCommand and ToolCommandArgument too.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class ToolPanelDescriptionMetadata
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
            ToolPanelContentRefreshedEventArgsDescriptionMetadata.Register(context);
            ToolCommandEventArgsDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["Actions"] = "Collection:ToolAction:ToolActionCollection:ToolAction";
            // A parenthesised prefix lists per-platform targets as prefix:name, optionally
            // followed by /Transform, ahead of the base type. For example, in CellFontSize the w,
            // xam and wf prefixes keep the name CellFontSize, web uses cellTextStyle with
            // FontSizeTransform, and the base type after the parenthesis is Number:double.
            metadata["CellFontFamily"] = "(w:CellFontFamily/FontFamilyTransform,xam:CellFontFamily,wf:CellFontFamily,web:cellTextStyle/FontFamilyTransform)String";
            metadata["CellFontSize"] = "(w:CellFontSize,xam:CellFontSize,wf:CellFontSize,web:cellTextStyle/FontSizeTransform)Number:double";
            metadata["CellFontStyle"] = "(w:CellFontStyle/FontStyleTransform,xam:CellFontFamily/FontStyleTransform,wf:CellFontFamily/FontStyleTransform,web:cellTextStyle/FontStyleTransform)String";
            metadata["CellFontWeight"] = "(w:CellFontWeight/FontWeightTransform,xam:CellFontFamily/FontWeightTransform,wf:CellFontFamily/FontWeightTransform,web:cellTextStyle/FontWeightTransform)String";
            metadata["BackgroundColor"] = "Brush";
            metadata["TextColor"] = "Brush";
            metadata["Orientation"] = "ExportedType:string:ToolPanelOrientation";
            // An "@names" key sits beside the property's own key and lists the allowed values
            // separated by semicolons, here Vertical and Horizontal.
            metadata["Orientation@names"] = "Vertical;Horizontal";
            // The name after "EventRef::" matches the client event name given in the property's
            // ClientName.
            metadata["ContentRefreshedRef"] = "EventRef::contentRefreshed";
            metadata["OnCommandRef"] = "EventRef::onCommand";
        }

        #endregion

        #region Public Methods

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolPanel", () => new ToolPanelDescription());
            context.Register("ToolPanel", _metadata);
        }

        #endregion
    }
}

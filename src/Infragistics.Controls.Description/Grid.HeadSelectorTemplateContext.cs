/*
 * Describes the context handed to a grid's head selector template: one Implicit property that
 * carries the head selector template details, a Type name, and a by-value alias that drops the Web
 * prefix from that name.
 */
using System;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Chart;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Events;
using Infragistics.Controls.Exporting;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
#nullable enable
namespace Infragistics.Controls.Description
{
    [DontObfuscate]
    [DontHide]
    public class WebHeadSelectorTemplateContextDescription : Description
    {
        #region fields

        private WebHeadSelectorTemplateDetailsDescription _implicit;

        #endregion

        public virtual string Type { get { return "WebHeadSelectorTemplateContext"; } }
        #region Properties

        [ClientName("implicit")]
        public WebHeadSelectorTemplateDetailsDescription Implicit
        {
            get => _implicit;
            set
            {
                _implicit = value;
                // Assigning a new value calls MarkDirty with the C# property name, not with the
                // client name implicit given by ClientName.
                MarkDirty("Implicit");
            }
        }
        #endregion
        
        #region Metadata

        
        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "HeadSelectorTemplateContext";
        #endregion
    }
}

/*
 * Event arguments for a tool panel content refresh that carry no properties; the only member is
 * Type, which gives the client name "ToolPanelContentRefreshedEventArgs" matching its
 * registration.
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class ToolPanelContentRefreshedEventArgsDescription : Description
    {
        #region Public Properties 
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "ToolPanelContentRefreshedEventArgs"; }
        }
        #endregion
    }
}

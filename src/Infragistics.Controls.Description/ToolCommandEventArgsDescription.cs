/*
 * Carries the command of a tool command event as a ToolCommandDescription. Setting Command flags
 * it through MarkDirty, and Type gives "ToolCommandEventArgs". Unlike the command types, it
 * declares no by-value marshal fields.
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class ToolCommandEventArgsDescription : Description
    {
        #region Public Properties
        /// <summary>
        /// Assigning Command swaps the whole nested description; edits made inside that object call
        /// its own MarkDirty, not this one's.
        /// </summary>
        [ClientName("command")]
        public ToolCommandDescription Command
        {
            get { return this._command; }
            set
            {
                this._command = value;
                this.MarkDirty("Command");
            }
        }
        #endregion

        #region Private Members
        ToolCommandDescription _command;
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "ToolCommandEventArgs"; }
        }
        #endregion
    }
}

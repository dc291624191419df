/*
 * Describes a tool command by its id and an array of argument descriptions. Each setter stores the
 * value and calls MarkDirty with the property name, and Type returns "ToolCommand", the same name
 * used for registration and for the by-value alias.
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class ToolCommandDescription : Description
    {
        #region Public Properties
        [ClientName("commandId")]
        public string CommandId
        {
            get { return this._commandId; }
            set
            {
                this._commandId = value;
                this.MarkDirty("CommandId");
            }
        }

        /// <summary>
        /// The setter keeps the array reference it is given; replacing elements of that array later
        /// does not call MarkDirty, so assign a new array to flag a change.
        /// </summary>
        [ClientName("argumentsList")]
        public ToolCommandArgumentDescription[] ArgumentsList
        {
            get { return this._argumentsList; }
            set
            {
                this._argumentsList = value;
                this.MarkDirty("ArgumentsList");
            }
        }
        #endregion

        #region Private Members
        string _commandId;
        ToolCommandArgumentDescription[] _argumentsList;
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "ToolCommand"; }
        }
        #endregion

        /// <summary>
        /// Used to indicate that this type is marshal by value when deserializing from clientData
        /// </summary>
        [DontObfuscate]
        static bool __marshalByValue = true;

        [DontObfuscate]
        static string __marshalByValueAlias = "ToolCommand";

    }
}

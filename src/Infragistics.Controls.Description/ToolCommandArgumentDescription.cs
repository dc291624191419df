/*
 * Holds one named argument of a tool command as a description object. Each setter stores the value
 * and then flags that property by name through MarkDirty, and Type gives the client type name
 * "ToolCommandArgument".
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class ToolCommandArgumentDescription : Description
    {
        #region Public Properties
        [ClientName("argumentName")]
        public string ArgumentName
        {
            get { return this._argumentName; }
            set
            {
                this._argumentName = value;
                this.MarkDirty("ArgumentName");
            }
        }

        /// <summary>
        /// Value is typed object and its metadata entry is "Unknown", so any value can be assigned
        /// without a type check here.
        /// </summary>
        [ClientName("value")]
        public object Value
        {
            get { return this._value; }
            set
            {
                this._value = value;
                this.MarkDirty("Value");
            }
        }
        #endregion

        #region Private Members
        string _argumentName;
        object _value;
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "ToolCommandArgument"; }
        }
        #endregion

        /// <summary>
        /// Used to indicate that this type is marshal by value when deserializing from clientData
        /// </summary>
        [DontObfuscate]
        static bool __marshalByValue = true;

        /// <summary>
        /// The alias matches both the Type string and the name used in
        /// ToolCommandArgumentDescriptionMetadata.Register, so keep all three identical if one
        /// changes.
        /// </summary>
        [DontObfuscate]
        static string __marshalByValueAlias = "ToolCommandArgument";

    }
}

/*
 * Describes a transaction state by four strings: three references (IdRef, ValueRef, VersionRef)
 * and a TransactionType. Each setter stores the value and calls MarkDirty with the property name,
 * and Type returns "TransactionState".
 */
namespace Infragistics.Controls.Description
{
    using System.Runtime.CompilerServices;

    [DontHide]
    [DontObfuscate]
    public class TransactionStateDescription : Description
    {
        #region Public Properties
        /// <summary>
        /// The three Ref properties hold strings typed as DataRef in the metadata, which maps IdRef
        /// to ID on w, xam and wf, and maps ValueRef and VersionRef to Value and Version on w and
        /// wf only.
        /// </summary>
        [ClientName("idRef")]
        public string IdRef
        {
            get { return this._idRef; }
            set
            {
                this._idRef = value;
                this.MarkDirty("IdRef");
            }
        }

        /// <summary>
        /// The metadata lists Add, Update and Delete as the names for this string.
        /// </summary>
        [ClientName("transactionType")]
        public string TransactionType
        {
            get { return this._transactionType; }
            set
            {
                this._transactionType = value;
                this.MarkDirty("TransactionType");
            }
        }

        [ClientName("valueRef")]
        public string ValueRef
        {
            get { return this._valueRef; }
            set
            {
                this._valueRef = value;
                this.MarkDirty("ValueRef");
            }
        }

        [ClientName("versionRef")]
        public string VersionRef
        {
            get { return this._versionRef; }
            set
            {
                this._versionRef = value;
                this.MarkDirty("VersionRef");
            }
        }
        #endregion

        #region Private Members
        string _idRef;
        string _transactionType;
        string _valueRef;
        string _versionRef;
        #endregion

        #region IDescription Members
        /// <summary>
        /// Gets the JavaScript type of this object.
        /// </summary>
        public virtual string Type
        {
            get { return "TransactionState"; }
        }
        #endregion
    }
}

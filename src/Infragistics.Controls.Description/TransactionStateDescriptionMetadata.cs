/*
 * Builds the TransactionState type map once per process and registers it with a factory on each
 * context. There are no nested types to pull in, so EnsureMetadata only marks the map as seen.
 */
namespace Infragistics.Controls.Description
{
    using System.Collections.Generic;

    public class TransactionStateDescriptionMetadata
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

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            // The parenthesised list names a target for each platform prefix; xam appears here but
            // is absent from the ValueRef and VersionRef entries.
            metadata["IdRef"] = "(w:ID,xam:ID,wf:ID)DataRef";
            // The value is stored as a string while TransactionType is named as the exported type;
            // the "@names" key that follows lists its three allowed names.
            metadata["TransactionType"] = "ExportedType:string:TransactionType";
            metadata["TransactionType@names"] = "Add;Update;Delete";
            metadata["ValueRef"] = "(w:Value,wf:Value)DataRef";
            metadata["VersionRef"] = "(w:Version,wf:Version)DataRef";
        }

        #endregion
       
        #region Public Methods 

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("TransactionState", () => new TransactionStateDescription());
            context.Register("TransactionState", _metadata);
        }

        #endregion
    }
}

/*
 * Creates a static dictionary on first use, holding only the transaction service's TypeScript
 * name. It registers that dictionary, together with a factory for the description, under
 * "WebTransactionService".
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	public class WebTransactionServiceDescriptionMetadata
	{
        private static Dictionary<string, string> _metadata;
        private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // With no dependent types, a true HasMetadata result only skips MarkSeen.
            if (context.HasMetadata(_metadata)) { return; }
            context.MarkSeen(_metadata);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
			metadata["__qualifiedNameTS"] = "String:TransactionService";

		}

        /// <summary>
        /// EnsureMetadata must run before context.Register, otherwise the first registration would
        /// pass a null dictionary.
        /// </summary>
        public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
        {
            EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebTransactionService", () => { return new WebTransactionServiceDescription(); });
            context.Register("WebTransactionService", _metadata);
        }
	}
}

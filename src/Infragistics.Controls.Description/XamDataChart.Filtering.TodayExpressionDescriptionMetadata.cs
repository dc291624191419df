/*
 * Registers the "TodayExpression" description with a TypeDescriptionContext. Register builds the
 * shared property map on first use and marks it seen in the context. It then records a constructor
 * and the map under the same name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class TodayExpressionDescriptionMetadata
    {
        /// <summary>
        /// Built once and reused by every context; it holds only the entries copied from the
        /// wrapper expression base.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string,string> _metadata;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null) 
            {
                _metadata = new Dictionary<string,string>();
                FillMetadata(_metadata);
            }
    
            if(context.HasMetadata(_metadata)) 
            {
                return;
            }
    
            context.MarkSeen(_metadata);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            WrapperExpressionDescriptionMetadata.FillMetadata(metadata);
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // This name is the same string that TodayExpressionDescription.Type returns.
            context.RegisterDescriptionConstructor("TodayExpression", () => new TodayExpressionDescription());
            context.Register("TodayExpression", _metadata);
        }
    }
}

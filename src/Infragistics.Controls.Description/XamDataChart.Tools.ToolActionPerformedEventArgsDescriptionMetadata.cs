/*
 * Registers "ToolActionPerformedEventArgs" with a context. Its map types the flag, the single
 * detail and the detail collection. On a context's first sight of the map, EnsureMetadata also
 * registers ToolActionEventDetail, the type both detail properties refer to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionPerformedEventArgsDescriptionMetadata
    {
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
    
            // This is the middle link of the chain from ToolAction through these event args and
            // the event detail back to ToolAction; marking first lets the repeat visit stop at
            // HasMetadata.
            ToolActionEventDetailDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            metadata["IsAggregate"] = "Boolean";
            metadata["Detail"] = "ExportedType:ToolActionEventDetail";
            metadata["DetailCollection"] = "Collection:ToolActionEventDetail:ToolActionEventDetailCollection:ToolActionEventDetail";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolActionPerformedEventArgs", () => new ToolActionPerformedEventArgsDescription());
            context.Register("ToolActionPerformedEventArgs", _metadata);
        }
    }
}

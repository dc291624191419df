/*
 * Builds the "ToolAction" property map and registers it together with its constructor. Subclass
 * metadata classes call FillMetadata here to inherit these fourteen entries. On a context's first
 * sight of the map, EnsureMetadata also registers the two event-argument descriptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionDescriptionMetadata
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
    
            // Marking must come before the dependent registrations. ToolActionPerformedEventArgs
            // registers ToolActionEventDetail, which registers ToolAction again, and that nested
            // call has to stop at the HasMetadata check. In that chain the nested Register still
            // records "ToolAction", so the name is registered twice.
            context.MarkSeen(_metadata);
    
            ToolCommandEventArgsDescriptionMetadata.Register(context);
            ToolActionPerformedEventArgsDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            metadata["ParentId"] = "String";
            metadata["CommandId"] = "String";
            metadata["CommandArgument"] = "String";
            metadata["CommandArgumentValue"] = "Unknown";
            metadata["PaddingLeft"] = "Number:double";
            metadata["PaddingRight"] = "Number:double";
            metadata["PaddingBottom"] = "Number:double";
            metadata["PaddingTop"] = "Number:double";
            metadata["Name"] = "String";
            metadata["Label"] = "String";
            metadata["IconName"] = "String";
            metadata["IconCollectionName"] = "String";
            // Event references use "EventRef::" plus the event name rather than a value type.
            metadata["OnCommandRef"] = "EventRef::onCommand";
            metadata["PerformedRef"] = "EventRef::performed";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolAction", () => new ToolActionDescription());
            context.Register("ToolAction", _metadata);
        }
    }
}

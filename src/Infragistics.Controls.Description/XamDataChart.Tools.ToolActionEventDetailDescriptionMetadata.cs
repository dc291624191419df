/*
 * Registers "ToolActionEventDetail" with a context. Its map types each detail property, including
 * ActionType with its list of names. On a context's first sight of the map, EnsureMetadata also
 * registers ToolAction, the type behind the Action property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionEventDetailDescriptionMetadata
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
    
            // Registers ToolAction, which reaches back here through ToolActionPerformedEventArgs;
            // the HasMetadata check above is what must end that loop.
            ToolActionDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            metadata["Action"] = "ExportedType:ToolAction";
            // Declared as an exported string type named ToolActionType; the "ActionType@names"
            // entry lists its names separated by semicolons, nine in all.
            metadata["ActionType"] = "ExportedType:string:ToolActionType";
            metadata["ActionType@names"] = "Unknown;GroupHeader;Checkbox;IconButton;Label;NumberInput;Radio;Separator;IconMenu";
            metadata["IsModified"] = "Boolean";
            metadata["BoolValue"] = "Boolean";
            metadata["NumberValue"] = "Number:double";
            metadata["DateTimeValue"] = "Date";
            // UntypedValueRef is the only data reference here; the other value properties use
            // plain type names.
            metadata["UntypedValueRef"] = "(w:UntypedValue,wf:UntypedValue)DataRef";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolActionEventDetail", () => new ToolActionEventDetailDescription());
            context.Register("ToolActionEventDetail", _metadata);
        }
    }
}

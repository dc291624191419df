/*
 * Registers "ToolActionIconMenu" with a context. Its map is built from the menu base entries,
 * which already contain every ToolAction entry plus Actions, so the icon menu inherits the action
 * collection and adds nothing.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionIconMenuDescriptionMetadata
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
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            // Going through the menu base rather than ToolAction directly is what brings in the
            // Actions entry.
            ToolActionMenuBaseDescriptionMetadata.FillMetadata(metadata);
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // Unlike the abstract menu base, this concrete type also gets a constructor
            // registered.
            context.RegisterDescriptionConstructor("ToolActionIconMenu", () => new ToolActionIconMenuDescription());
            context.Register("ToolActionIconMenu", _metadata);
        }
    }
}

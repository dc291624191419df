/*
 * Registers "ToolActionLabel" with a context. A label adds no properties, so FillMetadata copies
 * the ToolAction entries. EnsureMetadata builds that map once into a static field and marks it
 * seen in each context it meets.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionLabelDescriptionMetadata
    {
        private static System.Collections.Generic.Dictionary<string,string> _metadata;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null) 
            {
                _metadata = new Dictionary<string,string>();
                FillMetadata(_metadata);
            }
    
            // A context that already has the map returns at once; no other types are registered
            // from here.
            if(context.HasMetadata(_metadata)) 
            {
                return;
            }
    
            context.MarkSeen(_metadata);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            ToolActionDescriptionMetadata.FillMetadata(metadata);
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolActionLabel", () => new ToolActionLabelDescription());
            context.Register("ToolActionLabel", _metadata);
        }
    }
}

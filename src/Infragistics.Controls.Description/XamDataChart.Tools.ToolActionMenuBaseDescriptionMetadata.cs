/*
 * Builds the "ToolActionMenuBase" map from the ToolAction entries plus an Actions collection
 * entry, and registers only that map. The description class is abstract, so no constructor is
 * registered.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionMenuBaseDescriptionMetadata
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
    
            // No dependent types are registered here; the icon menu module registers ToolAction
            // separately.
            context.MarkSeen(_metadata);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            ToolActionDescriptionMetadata.FillMetadata(metadata);
            // Declares Actions as a ToolAction collection; subclasses such as the icon menu
            // inherit this entry through FillMetadata.
            metadata["Actions"] = "Collection:ToolAction:ToolActionCollection:ToolAction";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.Register("ToolActionMenuBase", _metadata);
        }
    }
}

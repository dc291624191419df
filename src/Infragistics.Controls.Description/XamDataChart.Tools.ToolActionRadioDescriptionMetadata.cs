/*
 * Registers "ToolActionRadio" with a context. FillMetadata copies the ToolAction entries and adds
 * RadioGroup. EnsureMetadata builds this map once into a static field and marks it seen in each
 * new context, then Register records the constructor and the map.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class ToolActionRadioDescriptionMetadata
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
            ToolActionDescriptionMetadata.FillMetadata(metadata);
            // Added after the base entries, so it would replace a base entry with the same key;
            // none of the fourteen ToolAction keys clash with it.
            metadata["RadioGroup"] = "String";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("ToolActionRadio", () => new ToolActionRadioDescription());
            context.Register("ToolActionRadio", _metadata);
        }
    }
}

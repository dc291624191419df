/*
 * Abstract description for menu-style tool actions that hold an array of child tool action
 * descriptions; the icon menu derives from it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public abstract class ToolActionMenuBaseDescription 
        : ToolActionDescription
    {
        private ToolActionDescription[] _actions;
    
        /// <exclude />
        public override string Type { get { return "ToolActionMenuBase"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("actions"), GeneratedCodeAccess()]
        public ToolActionDescription[] Actions
        {
            get
            {
                return _actions;
            }

            set
            {

                // The array reference is stored as given, not copied; changing its elements later
                // makes no MarkDirty call.
                _actions = value;
                MarkDirty("Actions");
            }
        }
    }
}

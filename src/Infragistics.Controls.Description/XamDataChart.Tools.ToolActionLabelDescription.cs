using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionLabelDescription 
        : ToolActionDescription
    {
        /// <exclude />
        public override string Type { get { return "ToolActionLabel"; } }
    }
}

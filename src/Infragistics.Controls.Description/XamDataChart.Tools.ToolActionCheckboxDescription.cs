using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionCheckboxDescription 
        : ToolActionDescription
    {
        /// <exclude />
        public override string Type { get { return "ToolActionCheckbox"; } }
    }
}

/*
 * Describes a "ToolActionRadio", a tool action with one extra string, RadioGroup, that is stored
 * and marked dirty like the inherited properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class ToolActionRadioDescription 
        : ToolActionDescription
    {
        private string _radioGroup;
    
        /// <exclude />
        public override string Type { get { return "ToolActionRadio"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("radioGroup"), GeneratedCodeAccess()]
        public string RadioGroup
        {
            get
            {
                return _radioGroup;
            }

            set
            {

                // Null and empty strings are stored as given; no grouping logic runs here.
                _radioGroup = value;
                MarkDirty("RadioGroup");
            }
        }
    }
}

/*
 * Declares only a Type name for the summary operand description and adds no properties.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSummaryOperandDescription : Description {
		
        public virtual string Type { 
            get {
                return "WebSummaryOperand";
            }
        }
    }

}

/*
 * Names the switch description by overriding Type; all its properties come from
 * WebCheckboxBaseDescription.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSwitchDescription : WebCheckboxBaseDescription {
		
        public override string Type { 
            get {
                return "WebSwitch";
            }
        }
    }

}

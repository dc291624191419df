/*
 * Names a sorting event description by overriding the base Type with the same string its metadata
 * class registers under.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSortingEventArgsDescription : WebBaseEventArgsDescription {
		
        public override string Type { 
            get {
                return "WebSortingEventArgs";
            }
        }
    }

}

/*
 * Holds a string Detail payload for a value-changed event description. Setting it stores the value
 * and reports the property name Detail, which is the same key its metadata class fills.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebComponentValueChangedEventArgsDescription : Description {
        private string _detail;
		
        public virtual string Type { 
            get {
                return "WebComponentValueChangedEventArgs";
            }
        }

        [ClientName("detail")]
        public string Detail {
            get {
                return this._detail;
            }
            set {
                this._detail = value;
                MarkDirty("Detail");
            }
        }
    }

}

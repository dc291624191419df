/*
 * Holds the sort mode as an untyped object, which the metadata records as Unknown. Setting it
 * stores the value and reports Mode to MarkDirty.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSortingOptionsDescription : Description {
        private object _mode;
		
        public virtual string Type { 
            get {
                return "WebSortingOptions";
            }
        }

        [ClientName("mode")]
        public object Mode {
            get {
                return this._mode;
            }
            set {
                this._mode = value;
                MarkDirty("Mode");
            }
        }
    }

}

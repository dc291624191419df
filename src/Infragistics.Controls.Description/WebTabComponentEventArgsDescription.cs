/*
 * Describes a tab event whose Detail is a single tab description. The setter stores the reference
 * and reports Detail, which is the key the metadata maps to ExportedType:WebTab.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebTabComponentEventArgsDescription : Description {
        private WebTabDescription _detail;
		
        public virtual string Type { 
            get {
                return "WebTabComponentEventArgs";
            }
        }

        [ClientName("detail")]
        public WebTabDescription Detail {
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

/*
 * Describes a tab with a panel name and selected and disabled flags. Each setter stores its value
 * and reports the property name to MarkDirty, matching the keys in WebTabDescriptionMetadata.
 * Flags left unset stay false and are not reported.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebTabDescription : Description {
        /// <summary>
        /// A plain string; no lookup of a matching panel happens here.
        /// </summary>
        private string _panel;
        private bool _selected;
        private bool _disabled;
		
        public virtual string Type { 
            get {
                return "WebTab";
            }
        }

        [ClientName("panel")]
        public string Panel {
            get {
                return this._panel;
            }
            set {
                this._panel = value;
                MarkDirty("Panel");
            }
        }

        [ClientName("selected")]
        public bool Selected {
            get {
                return this._selected;
            }
            set {
                this._selected = value;
                MarkDirty("Selected");
            }
        }

        [ClientName("disabled")]
        public bool Disabled {
            get {
                return this._disabled;
            }
            set {
                this._disabled = value;
                MarkDirty("Disabled");
            }
        }
    }

}

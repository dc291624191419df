/*
 * Describes one summary value as a key, a display label, an untyped result and a formatting flag.
 * Each setter stores the value and reports the property name, matching the keys in
 * WebSummaryResultDescriptionMetadata. Result accepts any object and is listed there as Unknown.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSummaryResultDescription : Description {
        private string _key;
        private string _label;
        private object _result;
        /// <summary>
        /// Stays false unless set, and because only the setter reports it, an unset flag is never
        /// marked dirty.
        /// </summary>
        private bool _defaultFormatting;
		
        public virtual string Type { 
            get {
                return "WebSummaryResult";
            }
        }

        [ClientName("key")]
        public string Key {
            get {
                return this._key;
            }
            set {
                this._key = value;
                MarkDirty("Key");
            }
        }

        [ClientName("label")]
        public string Label {
            get {
                return this._label;
            }
            set {
                this._label = value;
                MarkDirty("Label");
            }
        }

        [ClientName("result")]
        public object Result {
            get {
                return this._result;
            }
            // No conversion happens, so a number, string or null is stored exactly as given.
            set {
                this._result = value;
                MarkDirty("Result");
            }
        }

        [ClientName("defaultFormatting")]
        public bool DefaultFormatting {
            get {
                return this._defaultFormatting;
            }
            set {
                this._defaultFormatting = value;
                MarkDirty("DefaultFormatting");
            }
        }
    }

}

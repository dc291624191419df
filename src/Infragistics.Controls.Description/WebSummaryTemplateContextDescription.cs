/*
 * Holds the implicit summary results for a summary template as an array of summary result
 * descriptions. The setter stores the array reference and reports Implicit to MarkDirty, and the
 * alias matches the name in its __qualifiedNameTS entry.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSummaryTemplateContextDescription : Description {
        [DontObfuscate()]
        private static bool __marshalByValue = true;
        [DontObfuscate()]
        private static string __marshalByValueAlias = @"SummaryTemplateContext";
        private WebSummaryResultDescription[] _implicit;
		
        public virtual string Type { 
            get {
                return "WebSummaryTemplateContext";
            }
        }

        [ClientName("implicit")]
        public WebSummaryResultDescription[] Implicit {
            get {
                return this._implicit;
            }
            set {
                this._implicit = value;
                MarkDirty("Implicit");
            }
        }
    }

}

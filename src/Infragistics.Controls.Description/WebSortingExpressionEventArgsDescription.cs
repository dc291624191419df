/*
 * Describes an event whose Detail is an array of sort expression descriptions; the setter stores
 * the array reference and reports Detail to MarkDirty. Unlike the sorting event description, it
 * derives directly from Description and declares Type as virtual.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSortingExpressionEventArgsDescription : Description {
        [DontObfuscate()]
        private static bool __marshalByValue = true;
        [DontObfuscate()]
        private static string __marshalByValueAlias = @"SortingExpressionEventArgs";
        private WebSortingExpressionDescription[] _detail;
		
        public virtual string Type { 
            get {
                return "WebSortingExpressionEventArgs";
            }
        }

        [ClientName("detail")]
        public WebSortingExpressionDescription[] Detail {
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

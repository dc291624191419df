/*
 * Carries the sort and group expression arrays of a sorting event detail, extending the cancelable
 * detail description and overriding Type. Each setter stores the array reference and reports the
 * property name, which matches a key written by the metadata class.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSortingEventArgsDetailDescription : WebCancelableEventArgsDetailDescription {
        [DontObfuscate()]
        private static bool __marshalByValue = true;
        [DontObfuscate()]
        private static string __marshalByValueAlias = @"SortingEventArgsDetail";
        private WebSortingExpressionDescription[] _sortingExpressions;
        private WebGroupingExpressionDescription[] _groupingExpressions;
		
        public override string Type { 
            get {
                return "WebSortingEventArgsDetail";
            }
        }

        [ClientName("sortingExpressions")]
        public WebSortingExpressionDescription[] SortingExpressions {
            get {
                return this._sortingExpressions;
            }
            set {
                this._sortingExpressions = value;
                MarkDirty("SortingExpressions");
            }
        }

        [ClientName("groupingExpressions")]
        public WebGroupingExpressionDescription[] GroupingExpressions {
            get {
                return this._groupingExpressions;
            }
            // Null is accepted and stored as is, and no check is made on the array or its items.
            set {
                this._groupingExpressions = value;
                MarkDirty("GroupingExpressions");
            }
        }
    }

}

/*
 * Describes one sort expression as a field name, a direction string, a case flag and a strategy
 * description. It derives from WebBaseEventArgsDescription and overrides Type, and every setter
 * stores the value and reports the property name to MarkDirty.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSortingExpressionDescription : WebBaseEventArgsDescription {
        [DontObfuscate()]
        private static bool __marshalByValue = true;
        [DontObfuscate()]
        private static string __marshalByValueAlias = @"SortingExpression";
        private string _fieldName;
        /// <summary>
        /// Held as a plain string. The metadata lists None, Asc and Desc as its names, but the
        /// setter does not check the value against them.
        /// </summary>
        private string _dir;
        /// <summary>
        /// Stays false until the setter runs, because only a setter call reports the property.
        /// </summary>
        private bool _ignoreCase;
        private WebSortingStrategyDescription _strategy;
		
        public override string Type { 
            get {
                return "WebSortingExpression";
            }
        }

        [ClientName("fieldName")]
        public string FieldName {
            get {
                return this._fieldName;
            }
            set {
                this._fieldName = value;
                MarkDirty("FieldName");
            }
        }

        [ClientName("dir")]
        public string Dir {
            get {
                return this._dir;
            }
            set {
                this._dir = value;
                MarkDirty("Dir");
            }
        }

        [ClientName("ignoreCase")]
        public bool IgnoreCase {
            get {
                return this._ignoreCase;
            }
            set {
                this._ignoreCase = value;
                MarkDirty("IgnoreCase");
            }
        }

        [ClientName("strategy")]
        public WebSortingStrategyDescription Strategy {
            get {
                return this._strategy;
            }
            set {
                this._strategy = value;
                MarkDirty("Strategy");
            }
        }
    }

}

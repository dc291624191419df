/*
 * Holds report data as named tables of rows, where each row maps column names to strings, and
 * answers the parser's cell lookups and row counts. A missing table, or a table whose row list is
 * null, counts as having no rows.
 */
namespace ZalraVo.Terminal.Reports.Html {
    using System;
    using System.Collections.Generic;
    
    public class TemplateDictionary {
        public readonly Dictionary<String, List<Dictionary<String, String>>> Dictionary;
        
        public TemplateDictionary(Dictionary<String, List<Dictionary<String, String>>> dictionary) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            this.Dictionary = dictionary;
        }
        
        /// <summary>
        /// DOCUMENT is read first, and the named table overrides it. The fallback uses the same row
        /// index, not row 0: for row 2 of a table, DOCUMENT is consulted only if it has at least
        /// three rows. When neither table has the column, the result is an empty string.
        /// </summary>
        public string GetValue(String tableName, int rowIndex, String columnName) {
            string document_value = string.Empty;
            if (Dictionary.ContainsKey("DOCUMENT") && Dictionary["DOCUMENT"] != null && Dictionary["DOCUMENT"].Count > rowIndex && Dictionary["DOCUMENT"][rowIndex].ContainsKey(columnName)) {
                document_value = Dictionary["DOCUMENT"][rowIndex][columnName];
            }
            if (Dictionary.ContainsKey(tableName) && Dictionary[tableName] != null && Dictionary[tableName].Count > rowIndex && Dictionary[tableName][rowIndex].ContainsKey(columnName)) {
                document_value = Dictionary[tableName][rowIndex][columnName];
            }
            return document_value;
        }
        
        public int GetDictionarySize(String tableName) {
            if (!(Dictionary.ContainsKey(tableName) && Dictionary[tableName] != null)) {
                return 0;
            }
            return Dictionary[tableName].Count;
        }
    }
}

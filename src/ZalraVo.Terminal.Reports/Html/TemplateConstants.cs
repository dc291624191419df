/*
 * Marker strings for the HTML report templates: the comment delimiters, the table block prefixes,
 * the header suffix and the root table name.
 */
namespace ZalraVo.Terminal.Reports.Html {
    public static class TemplateConstants {
        
        public const string DOCUMENT = "DOCUMENT";
        
        public const string PART_OPEN = "<!--";
        
        public const string PART_CLOSE = "-->";
        
        /// <summary>
        /// Formatted with TABLE_KEY, this gives the marker that closes a table block.
        /// </summary>
        public const string ITEM_FORMAT = "<!--{0}-->";
        
        public const string TABLE_KEY = "MQTABLE";
        
        public const string TABLE_HEADER = "_HEADER";
        
        public const string REQUIRED_TABLE_KEY = "REQUIRED_MQTABLE";
    }
}

/*
 * Renders an HTML template by replacing comment markers with values from a TemplateDictionary. The
 * scan starts over the whole template as row 0 of DOCUMENT. A plain marker becomes the current
 * row's value. A table block's body is scanned recursively, once for each row of its table, or
 * once for a header block. Text between markers is copied unchanged into one shared StringBuilder.
 */
namespace ZalraVo.Terminal.Reports.Html {
    using System;
    using System.Collections.Generic;
    using System.Text;
    
    public class TemplateParser {
        public readonly string Template;
        private readonly TemplateDictionary _templateDictionary;
        
        public TemplateParser(string template, Dictionary<String, List<Dictionary<String, String>>> templateDictionary) {
            if (string.IsNullOrEmpty(template)) {
                throw new ArgumentNullException("template");
            }
            if (templateDictionary == null) {
                throw new ArgumentNullException("templateDictionary");
            }
            this.Template = template;
            this._templateDictionary = new TemplateDictionary(templateDictionary);
        }
        
        public string BuildReport() {
            System.Text.StringBuilder builder1 = new System.Text.StringBuilder();
            this.ParseTemplatePart(ref builder1, this.Template, "DOCUMENT", 0);
            return builder1.ToString();
        }
        
        /// <summary>
        /// Each pass of the loop handles one marker and the text before it, resolving placeholders
        /// against tableName and rowIndex.
        /// </summary>
        private void ParseTemplatePart(ref System.Text.StringBuilder parsedDocument, string template, String tableName, int rowIndex) {
            string templatePart;
            string tpartPos;
            int tstartPos;
            int startPos = 0;
            do {
                TemplateParser.GetNextPart(template, startPos, "<!--", "-->", out templatePart, out tstartPos, out tpartPos);
                if (tstartPos > -1) {
                    string tableStart = string.Format("{0}=", TemplateConstants.TABLE_KEY);
                    string requiredTableStart = string.Format("{0}=", TemplateConstants.REQUIRED_TABLE_KEY);
                    if (tstartPos > startPos) {
                        parsedDocument.Append(template.Substring(startPos, tstartPos - startPos));
                    }
    
                    // The REQUIRED_ prefix only forces a header block to render when its table is
                    // empty; on row blocks it changes nothing.
                    if (templatePart.StartsWith(tableStart) || templatePart.StartsWith(requiredTableStart)) {
                        string workTableStart = templatePart.StartsWith(tableStart) ? tableStart : requiredTableStart;
                        bool isPartRequired = templatePart.StartsWith(requiredTableStart);
                        string subSetName = templatePart.Substring(workTableStart.Length);
                        bool isHeaderPart = templatePart.EndsWith(TemplateConstants.TABLE_HEADER);
                        // For MQTABLE=TRADE_ORDERS_HEADER, subSetName is TRADE_ORDERS_HEADER and
                        // startTagName is TRADE_ORDERS, the table whose row count decides whether
                        // the header shows.
                        string startTagName = isHeaderPart ? templatePart.Substring(workTableStart.Length, templatePart.Length - workTableStart.Length - TemplateConstants.TABLE_HEADER.Length) : subSetName;
                        // The search finds the full opening marker just matched again and takes
                        // the body up to the first <!--MQTABLE--> after it. tpartPos now spans the
                        // whole block, so the advance below skips the closing marker. A matching
                        // closing marker is required.
                        TemplateParser.GetNextPart(template, startPos, tpartPos, string.Format("<!--{0}-->", TemplateConstants.TABLE_KEY), out templatePart, out tstartPos, out tpartPos);
                        if (isHeaderPart) {
                            if (isPartRequired || this._templateDictionary.GetDictionarySize(startTagName) != 0) {
                                this.ParseTemplatePart(ref parsedDocument, templatePart, subSetName, 0);
                            }
                        }
                        else {
                            // With zero rows nothing is rendered; each row is a full pass over the
                            // body with that row's index.
                            for (int index = 0; index < this._templateDictionary.GetDictionarySize(subSetName); index++) {
                                this.ParseTemplatePart(ref parsedDocument, templatePart, subSetName, index);
                            }
                        }
                    }
                    else {
                        // Any other comment, including an ordinary HTML comment, is treated as a
                        // column name; an unknown name yields an empty string, so the comment
                        // vanishes from the output.
                        var value = _templateDictionary.GetValue(tableName, rowIndex, templatePart);
                        parsedDocument.Append(value);
                    }
                 
                    startPos = tstartPos + tpartPos.Length;
                }
                else {
                    // There is no further complete marker, so the rest of the template, including
                    // any unclosed <!--, is copied as is.
                    parsedDocument.Append(template.Substring(startPos, template.Length - startPos));
                }
            } while (tstartPos > -1);
        }
        
        /// <summary>
        /// Finds the first openStr at or after startIndex, then the first closeStr from there. For
        /// source a&lt;!--X--&gt;b from index 0, partPosition is 1, partValue is X and part is
        /// &lt;!--X--&gt;. If either delimiter is missing, the position is -1 and both strings are
        /// null.
        /// </summary>
        public static void GetNextPart(string source, int startIndex, string openStr, string closeStr, out string partValue, out int partPosition, out string part) {
            partValue = null;
            part = null;
            partPosition = -1;
            if (string.IsNullOrEmpty(source)) {
                throw new ArgumentNullException("source");
            }
            if (string.IsNullOrEmpty(openStr)) {
                throw new ArgumentNullException("openStr");
            }
            if (string.IsNullOrEmpty(closeStr)) {
                throw new ArgumentNullException("closeStr");
            }
            int openPos = source.IndexOf(openStr, startIndex);
            if (openPos > -1) {
                int closePos = source.IndexOf(closeStr, openPos);
                if ((closePos > openPos)) {
                    partValue = source.Substring(openPos + openStr.Length, closePos - openPos - openStr.Length);
                    part = source.Substring(openPos, (closePos - openPos + closeStr.Length));
                    partPosition = openPos;
                }
            }
        }
        
    }
}

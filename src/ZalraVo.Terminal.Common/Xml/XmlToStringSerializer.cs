/*
 * XmlToStringSerializer converts an object of type T to an XML string and back through one
 * XmlSerializer per instance.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Common.Xml
{
    public class XmlToStringSerializer<T>
    {
        private XmlSerializer innerSerializer = new XmlSerializer(typeof(T));
        
        /// <summary>
        /// A null value makes StringReader throw ArgumentNullException.
        /// </summary>
        public T Deserialize(string value)
        {
            using (TextReader reader = new StringReader(value))
                return (T)innerSerializer.Deserialize(reader);
        }

        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration in the result names utf-16.
        /// </summary>
        public string Serialize(T obj)
        {
            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
                innerSerializer.Serialize(writer, obj);
            return sb.ToString();
        }
    }
}

/*
 * XmlToFileSerializer reads and writes an object of type T as a UTF-8 XML file through one
 * XmlSerializer per instance. Serialize overwrites any existing file.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Common.Xml
{
    public class XmlToFileSerializer<T>
    {
        private XmlSerializer innerSerializer = new XmlSerializer(typeof(T));
        private static readonly Encoding serializationEncoding = Encoding.UTF8;
        
        public T Deserialize(string fileName)
        {
            // The StreamReader still honours a byte order mark in the file if one is present.
            using (StreamReader reader = new StreamReader(fileName, serializationEncoding))
                return (T)innerSerializer.Deserialize(reader);
        }
        
        public void Serialize(T obj, string fileName)
        {
            // Passing false for append truncates an existing file, and Encoding.UTF8 writes a byte
            // order mark first.
            using (StreamWriter writer = new StreamWriter(fileName, false, serializationEncoding))
                innerSerializer.Serialize(writer, obj);
        }
    }
}

using System.IO;
using System.Runtime.Serialization;
using Xunit;
using ZalraVo.Terminal.Common.Xml;

namespace ZalraVo.Tests
{
    public class XmlSerializerTests
    {
        [DataContract]
        public class Sample
        {
            [DataMember] public string Name { get; set; }
            [DataMember] public int Count { get; set; }
        }

        [Fact]
        public void DataContractSerializer_SavesAndLoadsAFile()
        {
            // A relative name: the serializer names its mutex after the path, and a mutex name
            // may not hold a slash here.
            string path = "settings." + Path.GetRandomFileName() + ".xml";

            DataContractXmlSerializer<Sample>.Serialize(new Sample { Name = "EURUSD", Count = 3 }, path);
            Sample loaded = DataContractXmlSerializer<Sample>.Deserialize(path);

            Assert.Equal("EURUSD", loaded.Name);
            Assert.Equal(3, loaded.Count);
            Assert.False(File.Exists(path + ".tmp"));
            File.Delete(path);
        }
    }
}

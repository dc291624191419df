using System;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// A news article; favourites are saved with the news profile.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class RssFeedItem
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime PubDate { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Identifies the article across loads.
        /// </summary>
        [DataMember]
        public string Guid { get; set; }
    }
}

/*
 * Describes one released version of an application type for WCF clients. It holds the type, the
 * version text, the date, the active and forced flags, and a comment. The constructor sets every
 * field, and the read-only properties only return them.
 */
using System;
using System.Runtime.Serialization;

namespace ZalraVo.Update.UpdateServiceContract.Entities
{
    [DataContract]
    public class VersionInfo
    {
        /// <summary>
        /// Serialization works on these private fields, so renaming any of them changes the data
        /// contract.
        /// </summary>
        [DataMember]
        private readonly string _type;
        [DataMember]
        private readonly string _version;
        [DataMember]
        private readonly DateTime _date;
        [DataMember]
        private readonly bool _isActive;
        [DataMember]
        private readonly bool _isForced;
        [DataMember]
        private readonly string _comment;

        /// <summary>
        /// Values are stored exactly as given, with no checks, so null texts pass through
        /// unchanged.
        /// </summary>
        public VersionInfo(string type, string version, DateTime date, bool isActive, bool isForced, string comment)
        {
            _type = type;
            _version = version;
            _date = date;
            _isActive = isActive;
            _isForced = isForced;
            _comment = comment;
        }

        public string Type
        {
            get => _type;
        }

        public string Version
        {
            get => _version;
        }

        public DateTime Date
        {
            get => _date;
        }

        public bool IsActive 
        {
            get => _isActive;
        }

        public bool IsForced 
        {
            get => _isForced;
        }

        public string Comment
        {
            get => _comment;
        }
    }
}

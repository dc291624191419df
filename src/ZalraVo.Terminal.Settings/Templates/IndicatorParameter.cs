/*
 * Describes one indicator parameter. Id, name, data type, value and the enum flag are persisted.
 * The enum names, the required flag, the metadata error and the file filters are not data members,
 * so they exist only in memory. Clone copies all nine members and creates new lists, so adding to
 * or removing from a clone's lists leaves the source's lists untouched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorParameter : ICloneable
    {
        #region Public Properties

        [DataMember(Name = "Id")]
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember(Name = "Name")]
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember(Name = "DataType")]
        private string _dataType;
        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        /// <summary>
        /// Value is typed object, so Clone copies the reference. A mutable value object would be
        /// shared between the source and its copy.
        /// </summary>
        [DataMember(Name = "Value")]
        private object _value;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [DataMember(Name = "IsEnum")]
        private bool _isEnum;
        public bool IsEnum
        {
            get { return _isEnum; }
            set { _isEnum = value; }
        }

        private List<string> _enumNames;
        public List<string> EnumNames
        {
            get { return _enumNames; }
            set { _enumNames = value; }
        }

        private bool _isRequired;
        public bool IsRequired
        {
            get { return _isRequired; }
            set { _isRequired = value; }
        }

        private AlgoPropertyErrorCode _metadataError;
        public AlgoPropertyErrorCode MetadataError
        {
            get { return _metadataError; }
            set { _metadataError = value; }
        }

        private List<AlgoFileFilterEntry> _fileFilters;
        public List<AlgoFileFilterEntry> FileFilters
        {
            get { return _fileFilters; }
            set { _fileFilters = value; }
        }

        #endregion

        /// <summary>
        /// The two lists are cloned differently. A null _enumNames becomes an empty list in the
        /// copy, while a null _fileFilters stays null. Both new lists hold the same entries as the
        /// originals.
        /// </summary>
        public object Clone()
        {
            return new IndicatorParameter
            {
                _id = _id,
                _name = _name,
                _value = _value,
                _dataType = _dataType,
                _isEnum = _isEnum,
                _enumNames = new List<string>(_enumNames ?? new List<string>()),
                _isRequired = _isRequired,
                _metadataError = _metadataError,
                _fileFilters = _fileFilters != null ? new List<AlgoFileFilterEntry>(_fileFilters) : null,
            };
        }
    }
}

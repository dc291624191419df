/*
 * Describes one persisted input of an indicator: its id, name, data series base type and
 * reduction, all stored as strings. MetadataError is not a data member, so it is not saved to
 * files. Clone still copies it, so a copy made in memory keeps the error state.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorInput : ICloneable
    {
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

        [DataMember(Name = "DataSeriesBaseType")]
        private string _dataSeriesBaseType;
        public string DataSeriesBaseType
        {
            get { return _dataSeriesBaseType; }
            set { _dataSeriesBaseType = value; }
        }

        [DataMember(Name = "Reduction")]
        private string _reduction;
        public string Reduction
        {
            get { return _reduction; }
            set { _reduction = value; }
        }

        public AlgoPropertyErrorCode MetadataError { get; set; }

        public object Clone()
        {
            return new IndicatorInput
            {
                _id = _id,
                _name = _name,
                _dataSeriesBaseType = _dataSeriesBaseType,
                _reduction = _reduction,
                MetadataError = MetadataError,
            };
        }
    }
}

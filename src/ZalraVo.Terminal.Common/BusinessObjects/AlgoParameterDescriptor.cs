/*
 * Describes one parameter a plugin declares; its type and default value are held as text.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoParameterDescriptor : IAlgoPropertyDescriptor
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public AlgoPropertyErrorCode ErrorCode { get; set; }

        public string DataType { get; set; }

        public string DefaultValue { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// When IsEnum is set, EnumValues lists the allowed values as text.
        /// </summary>
        public bool IsEnum { get; set; }

        public List<string> EnumValues { get; set; }

        /// <summary>
        /// The type name and file mask pairs that this parameter lists.
        /// </summary>
        public List<AlgoFileFilterEntry> FileFilters { get; set; }
    }
}

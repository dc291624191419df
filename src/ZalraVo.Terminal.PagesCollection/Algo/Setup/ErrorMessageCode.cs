/*
 * Error codes for setup, each tagged with a Description string that reflection can read. Values
 * are implicit and numbered from zero in declaration order, so inserting or reordering members
 * changes their numbers.
 */
using System.ComponentModel;


namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    public enum ErrorMessageCode
    {
        /// <summary>
        /// Declared first, so its value is 0 and it equals default(ErrorMessageCode).
        /// </summary>
        [Description("ErrorMessageCode_UnknownError")]
        UnknownError,
        [Description("ErrorMessageCode_UnsupportedParameterType")]
        UnsupportedParameterType,
        [Description("ErrorMessageCode_UnsupportedInputType")]
        UnsupportedInputType,
        [Description("ErrorMessageCode_UnsupportedOutputType")]
        UnsupportedOutputType,
        [Description("ErrorMessageCode_NotInteger")]
        NotInteger,
        [Description("ErrorMessageCode_NotDouble")]
        NotDouble,
        [Description("ErrorMessageCode_NumberOverflow")]
        NumberOverflow,
        [Description("ErrorMessageCode_RequiredButNotSet")]
        RequiredButNotSet,
        [Description("ErrorMessageCode_NotBoolean")]
        NotBoolean,
        [Description("ErrorMessageCode_InvalidCharacters")]
        InvalidCharacters,
        [Description("ErrorMessageCode_FileNotExist")]
        FileNotExist,
    }
}

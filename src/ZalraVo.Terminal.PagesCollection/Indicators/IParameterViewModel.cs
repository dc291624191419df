/*
 * Describes an editable parameter with an id, a name and an untyped Value, plus enum choices
 * through IsEnum and EnumValues, and inherits HasError.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public interface IParameterViewModel : IErrorInfo
    {
        string Id { get; set; }

        string Name { get; set; }

        object Value { get; set; }

        bool IsEnum { get; }

        List<string> EnumValues { get; }
    }
}

/*
 * Pairs a validation outcome with an optional message. ToString adds the message only when it is
 * non-empty.
 */
using System.Text;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public readonly struct TradeRequestValidationResult
    {
        public ValidationResults Result { get; }
        public string Message { get; }

        public TradeRequestValidationResult(ValidationResults result, string message = "")
        {
            Result = result;
            Message = message;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // No separator is added between the two parts. For example, the output is "Result = X"
            // followed directly by "Message = text".
            sb.Append($"Result = {Result}");
            if (string.IsNullOrEmpty(Message) == false)
                sb.Append($"Message = {Message}");
            return sb.ToString();
        }
    }
}

/*
 * Pairs a ReasonCode with optional free text; instances are made only through the static
 * factories, which fix the code so callers supply just the text.
 */
namespace SelveRel.Net.Core
{
    public class Reason
    {
        public ReasonCode Code { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Private, so FromCode and the named factories are the only ways to build a Reason.
        /// </summary>
        private Reason(ReasonCode reason, string text)
        {
            Code = reason;
            Text = text;
        }

        /// <summary>
        /// Text is appended only when non-empty: code ClientError with text "timeout" prints
        /// "ClientError: timeout", while null or empty text prints just "ClientError".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return $"{Code}: {Text}";
            }
            return Code.ToString();
        }

        /// <summary>
        /// General factory for any code; text defaults to null, which ToString then leaves out.
        /// </summary>
        public static Reason FromCode(ReasonCode reason, string text = null)
        {
            return new Reason(reason, text);
        }

        /// <summary>
        /// The named factories below differ only in the code they set; each requires a text
        /// argument, though null is still accepted.
        /// </summary>
        public static Reason Unknown(string text)
        {
            return new Reason(ReasonCode.Unknown, text);
        }

        public static Reason ClientRequest(string text)
        {
            return new Reason(ReasonCode.ClientRequest, text);
        }

        public static Reason ClientError(string text)
        {
            return new Reason(ReasonCode.ClientError, text);
        }

        public static Reason ClientDispose(string text)
        {
            return new Reason(ReasonCode.ClientDispose, text);
        }

        public static Reason ServerRequest(string text)
        {
            return new Reason(ReasonCode.ServerRequest, text);
        }

        public static Reason ServerError(string text)
        {
            return new Reason(ReasonCode.ServerError, text);
        }

        public static Reason ConnectError(string text)
        {
            return new Reason(ReasonCode.ConnectError, text);
        }

        public static Reason CommunicationError(string text)
        {
            return new Reason(ReasonCode.CommunicationError, text);
        }

        public static Reason VersionMismatch(string text)
        {
            return new Reason(ReasonCode.VersionMismatch, text);
        }

        public static Reason UnexpectedMessage(string text)
        {
            return new Reason(ReasonCode.UnexpectedMessage, text);
        }
    }
}

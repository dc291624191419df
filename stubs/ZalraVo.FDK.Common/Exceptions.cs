// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the errors a server request ends with.
using System;

namespace ZalraVo.FDK.Common
{
    /// <summary>The server refused a request for the given reason.</summary>
    public class RejectException : Exception
    {
        public RejectException(RejectReason reason, string text)
            : base(string.IsNullOrEmpty(text) ? reason.ToString() : text)
        {
            Reason = reason;
            Text = text;
        }

        public RejectReason Reason { get; }

        public string Text { get; }
    }

    /// <summary>An order request that the server answered with a rejecting execution report.</summary>
    public class ExecutionException : Exception
    {
        public ExecutionException(ExecutionReport report)
            : base(report?.Text ?? "The order was rejected")
        {
            Report = report;
        }

        public ExecutionReport Report { get; }
    }
}

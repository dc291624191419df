/*
 * Wire messages: a call's method name and JSON-encoded arguments, and the id and kind that replies
 * carry.
 */
using System;

namespace ZalraVo.Update.Common.NamedPipes
{
    internal class Request
    {
        public string MethodName { get; set; }

        public string? [] Parameters { get; set; }

        /// <summary>
        /// A fresh GUID for each request, echoed back as ResponseId.
        /// </summary>
        public string RequestId { get; set; } = Guid.NewGuid().ToString();
    }

    internal enum ResponseTypes
    {
        Response,
        ExceptionResponse,
    }

    internal class BaseResponse
    {
        public string ResponseId { get; set; }

        public ResponseTypes Type { get; set; }
    }
}

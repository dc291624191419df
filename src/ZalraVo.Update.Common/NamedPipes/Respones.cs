/*
 * Two reply types, each setting its Type tag in its parameterless constructor; the constructors
 * that take a request chain to it and copy the request's id into ResponseId.
 */
using System;

namespace ZalraVo.Update.Common.NamedPipes
{
    internal class Response : BaseResponse
    {
        public string Result { get; set; }

        public Response()
        {
            Type = ResponseTypes.Response;
        }

        /// <summary>
        /// Chains to this() first, so Type is already set when the request id is copied.
        /// </summary>
        public Response(Request request) : this()
        {
            ResponseId = request.RequestId;
        }
    }

    internal class ExceptionResponse : BaseResponse
    {
        public string ExceptionMessage { get; set; }
        public ExceptionResponse()
        {
            Type = ResponseTypes.ExceptionResponse;
        }

        public ExceptionResponse(Request request) : this()
        {
            ResponseId = request.RequestId;
        }
    }
}

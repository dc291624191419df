namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Why an algo server could not connect an account; TextMessage is the server's own text.
    /// </summary>
    public class AlgoAccountConnectionError
    {
        public static AlgoAccountConnectionError InvalidCredentials => new AlgoAccountConnectionError { Code = AlgoErrorCode.InvalidCredentials };

        public static AlgoAccountConnectionError UnknownConnectionError => new AlgoAccountConnectionError { Code = AlgoErrorCode.UnknownConnectionError };


        public AlgoErrorCode Code { get; set; }

        public string TextMessage { get; set; }
    }
}

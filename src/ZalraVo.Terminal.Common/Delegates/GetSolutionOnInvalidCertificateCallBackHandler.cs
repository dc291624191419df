/*
 * Callback taking an SSL validation error message and returning a bool decision.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate bool GetSolutionOnInvalidCertificateCallBackHandler(string sslValidationErrorMessage);
}

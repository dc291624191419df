/*
 * Three choices for an SSL problem; Abort is declared first, so it is the default.
 */
namespace ZalraVo.Terminal.PagesCollection
{
    public enum SslProblemActions
    {
        Abort,
        Proceed,
        ProceedForAllAlerts
    }
}

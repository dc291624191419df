/*
 * Handler taking one string argument and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void StringParameterHandler(string str);
}

/*
 * Handler taking one untyped object argument and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void StartDragAndDropHandler(object obj);
}

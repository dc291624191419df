/*
 * Callback types: message notifiers with and without a title, and a file dialog callback that
 * returns a string and defaults its file name argument to null.
 */
namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public delegate void NotificationEventHandler(string message);
    public delegate void NotificationEventHandler2(string message, string title);
    public delegate string FileDialogResultCallBackHandler(string defaultFileName = null);
}

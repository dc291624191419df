/*
 * Rolling file appender that ignores the first OpenFile request and passes every later one to
 * RollingFileAppender.
 */
using log4net.Appender;

namespace ZalraVo.Update.UpdatePlugin.log4net
{
    internal class CustomRollingFileAppender : RollingFileAppender
    {
        private bool _isFirstTime = true;

        protected override void OpenFile(string fileName, bool append)
        {
            if (_isFirstTime)
            {
                _isFirstTime = false;
                return;
            }

            base.OpenFile(fileName, append);
        }
    }
}

/*
 * A toolbar tray whose measure pass logs any exception thrown by the base measure and swallows it
 * instead of letting it propagate.
 */
using ZalraVo.Terminal.Logger;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class ExtendedToolBarTray : ToolBarTray
    {
        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            try
            {
                return base.MeasureOverride(constraint);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(Logger.LogSource.Common, "ToolBarTray:MeasureOverride exception. Message = {0}", ex.Message);
            }
            // Reached only after a failure. The tray then reports Size.Empty as its desired size,
            // and only the exception message is logged.
            return Size.Empty;
        }
    }
}

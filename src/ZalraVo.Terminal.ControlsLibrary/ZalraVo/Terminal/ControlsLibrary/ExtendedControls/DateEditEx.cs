/*
 * A date editor that, after every edit value change, detaches the base edit strategy's non-public
 * Editor_ToolTipOpening handler from this control's ToolTipOpening event.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Editors;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class DateEditEx : DateEdit
    {
        /// <summary>
        /// Looked up by reflection once per instance. It is null when the library has no such
        /// non-public instance method, and then nothing is ever detached.
        /// </summary>
        private MethodInfo Editor_ToolTipOpening = typeof(EditStrategyBase).GetMethod("Editor_ToolTipOpening", BindingFlags.NonPublic | BindingFlags.Instance);

        public DateEditEx() : base()
        {            
            this.EditValueChanged += DateEditEx_EditValueChanged; ;
        }

        void DateEditEx_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Queued on the dispatcher, so the removal runs after the current value change has
            // finished processing.
            this.Dispatcher.BeginInvoke(new Action(DoSomeMagic));
        }

        void DoSomeMagic()
        {
            if (Editor_ToolTipOpening != null)
            {
                // A delegate with the same target and method compares equal to the attached one,
                // so this removes it; removing a handler that isn't attached has no effect.
                ToolTipOpening -= (ToolTipEventHandler)Delegate.CreateDelegate(typeof(ToolTipEventHandler), EditStrategy, Editor_ToolTipOpening);
            }
        }
    }
}

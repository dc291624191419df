using System;
using System.Windows.Input;

namespace ZalraVo.Terminal.Misc.Helpers
{
    /// <summary>
    /// Shows the wait cursor over the whole application until disposed, then puts back the cursor
    /// that was overriding before, so nested uses end right.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}

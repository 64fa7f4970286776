using System;
using System.Windows.Input;

namespace App
{
    /// <summary>Shows the wait cursor until disposed, then restores the cursor there was.</summary>
    internal sealed class WaitCursorScope : IDisposable
    {
        private readonly Cursor previous;

        public WaitCursorScope()
        {
            previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previous;
        }
    }
}

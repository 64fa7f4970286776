namespace App
{
    /// <summary>Win32 window-message values the main window's hook compares against.</summary>
    internal static class NativeMethods
    {
        public const int WM_SIZE = 0x0005;

        public const int WM_SYSCOMMAND = 0x0112;

        public const int SIZE_RESTORED = 0;

        public const int SIZE_MAXIMIZED = 2;
    }
}

namespace App
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// SystemMenu Wrapper class.
    /// </summary>
    internal sealed class SystemMenuHelper
    {
        internal static uint CommandFlagByPosition;

        internal static uint CommandFlagByCommand;

        internal static uint CommandFlagRemove;

        /// <summary>
        /// Handle of the system menu.
        /// </summary>
        private readonly IntPtr menuHandle = IntPtr.Zero;

        /// <summary>
        /// GetSystemMenu Win32 declaration.
        /// </summary>
        /// <param name="windowHandle">The window to retrieve the respective menu.</param>
        /// <param name="revert">
        /// revert - False. Returns handle for use with the GetMenuItemCount and GetMenuItemInfo functions.
        /// revert - True. Resets the menu back to the default state.</param>
        [DllImport("user32", EntryPoint = "GetSystemMenu", SetLastError = false)]
        private static extern IntPtr GetSystemMenu(
            IntPtr windowHandle,
            int revert);

        /// <summary>
        /// InsertMenu Win32 declaration.
        /// Inserts new menu item into system menu at specified position.
        /// </summary>
        /// <param name="menuHandle">Handle to menu to be changed.</param>
        /// <param name="position">Menu item after which the new menu item is to be inserted.</param>
        /// <param name="flags">Determins the significance of uPosition.</param>
        /// <param name="newItemId">Menu item to be added.</param>
        /// <param name="newItemText">Menu item content.</param>
        [DllImport("user32", EntryPoint = "InsertMenuW", SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern int InsertMenu(
            IntPtr menuHandle,
            int position,
            int flags,
            int newItemId,
            string newItemText);

        /// <summary>
        /// GetMenuItemCount Win32 declaration.
        /// </summary>
        /// <param name="menuHandle">Handled to be used from GetSystemMenu</param>
        [DllImport("user32", EntryPoint = "GetMenuItemCount")]
        private static extern int GetMenuItemCount(IntPtr menuHandle);

        /// <summary>
        /// EnableMenuItem Win32 declaration.
        /// </summary>
        /// <param name="menuHandle">Handle to the menu.</param>
        /// <param name="itemId">The menu item to be changed.</param>
        /// <param name="enableFlags">Flags that control the menu item state.</param>
        [DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
        private static extern bool EnableMenuItem(IntPtr menuHandle, uint itemId, uint enableFlags);

        /// <summary>
        /// Win32 MenuItem flags.
        /// </summary>
        [Flags]
        private enum MenuItemFlags
        {
            None = 0,

            Grayed = 0x00000400,

            Disabled = 0x00000800,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemMenuHelper"/> class.
        /// </summary>
        /// <param name="windowHandle">The Window with which this System MenuItem is to be associated.</param>
        public SystemMenuHelper(IntPtr windowHandle)
        {
            // Passing 0 as revert returns a handle to the window's own copy of the system menu,
            // which can be changed. The handle is zero when the window has no system menu, and
            // HasSystemMenu reports that.
            this.menuHandle = GetSystemMenu(windowHandle, 0);
        }

        /// <summary>
        /// Inserts a new MenuItem into the System Menu.
        /// </summary>
        /// <param name="position">New MenuItem to precede in the System MenuItem.</param>
        /// <param name="itemId">ID of the New MenuItem.</param>
        /// <param name="header">Header of the New MenuItem.</param>
        /// <returns>
        /// True if the MenuItem was inserted; otherwise, false.
        /// </returns>
        public bool InsertMenuItem(int position, int itemId, string header)
        {
            int count = GetMenuItemCount(this.menuHandle);

            // Flag 0x00000400 makes position a zero-based index instead of a command id, and the
            // new item goes before the item at that index. For example, position 0 puts it at the
            // top. InsertMenu returns zero on failure, which gives false here.
            return InsertMenu(
                this.menuHandle,
                position,
                0x00000400,
                itemId,
                header) != 0;
        }

        /// <summary>
        /// Enables or grays out a MenuItem of the System Menu.
        /// </summary>
        /// <param name="itemId">The destination menu item.</param>
        /// <param name="enabled">Enabled if True. Grayed disabled is False.</param>
        /// <returns>Win32 extern EnableMenuItem call.</returns>
        public bool SetMenuItemEnabled(int itemId, bool enabled)
        {
            // With no by-position flag, itemId is read as a command id, not an index. 0x00000001
            // grays the item out and 0 enables it again.
            return EnableMenuItem(
                this.menuHandle,
                (uint)itemId,
                (uint)(enabled == false ? 0x00000001L : 0));
        }

        /// <summary>
        /// Add System MenuItem at specified position.
        /// </summary>
        /// <param name="position">The position of the MenuItem being added.</param>
        /// <returns>True if the MenuItem was added; otherwise, false.</returns>
        public bool AddSeparator(int position)
        {
            // This uses the same by-position rule as InsertMenuItem, so position 0 puts the new
            // entry at the top of the menu.
            return InsertMenu(
                this.menuHandle,
                position,
                0x00000400 | 0x00000000,
                0,
                string.Empty) != 0;
        }

        /// <summary>
        /// Gets a value indicating whether the System Menu has been atttached to a Window.
        /// </summary>
        public bool HasSystemMenu
        {
            get
            {
                // Every other member passes this handle straight to Win32, so check this first
                // when the window may have no system menu.
                return this.menuHandle != IntPtr.Zero;
            }
        }

        /// <summary>
        /// Gets the number of MenuItem int the System Menu.
        /// </summary>
        /// <returns>The integer value with the number of system menu items.</returns>
        public int MenuItemCount
        {
            get
            {
                // GetMenuItemCount returns -1 when the handle is not a valid menu, for example
                // when it is zero. Check for that before using the value as a count.
                return GetMenuItemCount(this.menuHandle);
            }
        }
    }
 }

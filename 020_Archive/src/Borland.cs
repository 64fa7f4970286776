using System;
using System.IO;
using System.Runtime.InteropServices;


namespace Archive
{


    public enum DetailLevel
    {
        Normal = 1,
        Extended = 2,
        Maximum = 255,
    }




    /// <summary>
    /// These kernel32 entry points let a native library be loaded and its functions looked up by
    /// name at run time, so the library is bound only when used.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        public static extern IntPtr LoadLibrary(string fileName);


        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        public static extern IntPtr GetProcAddress(IntPtr module, string procName);


        /// <summary>
        /// Pairs with LoadLibrary; a returned false means the module was not released.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        public static extern bool FreeLibrary(IntPtr module);

    }




    public enum AccessLevel
    {
        Basic = 1,
        Advanced = 2,
        Maximum = 255,
    }




    internal sealed class SourceHolder
    {
        /// <summary>
        /// Static and unsynchronized, so one value is shared by every caller.
        /// </summary>
        internal static CellKeySource Source;
    }
}

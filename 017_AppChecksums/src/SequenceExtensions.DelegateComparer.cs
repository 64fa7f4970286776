using System;

namespace App.Checksums
{
    public static partial class SequenceExtensions
    {
        private sealed partial class DelegateComparer<T>
        {
            /// <summary>
            /// Without a hashing delegate every item gets the same hash, so hash-based operators
            /// pair items by funcEquals alone.
            /// </summary>
            public DelegateComparer(Func<T, T, bool> funcEquals)
                : this(funcEquals, item => 0)
            {
            }
        }
    }
}

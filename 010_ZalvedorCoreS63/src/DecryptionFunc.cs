using System;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// Delegate representing a method that will process the decrypted bytes into the generic type.
    /// </summary>
    /// <typeparam name="T">The type to convert the decrypted bytes into.</typeparam>
    /// <param name="decryptedBytes">The <see cref="ReadOnlySpan{T}"/> that is the decrypted result.</param>
    internal delegate T DecryptionFunc<T>(in ReadOnlySpan<byte> decryptedBytes);
}

/*
 * Describes content that reports a byte length and copies its bytes into a caller-supplied span.
 */
using System;

namespace Zalvedor.Core.S63
{
    internal interface ICryptable
    {
        int Length { get; }

        void CopyTo(Span<byte> span);
    }
}

/*
 * Kind of exchange media; Unknown is the first member, so default(MediaType) and the value 0 both
 * mean Unknown.
 */
using LazyCache;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Zalvedor.Core.Enc.Exchange
{
    public enum MediaType
    {
        Unknown,
        BASE, UPDATE
    }
}

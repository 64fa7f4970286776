/*
 * An agency record: its bigram, name and ushort code, plus a country code and country name.
 */
using Zalvedor.Core.Enc.Exchange;
using System.Buffers.Text;
using System.Runtime.CompilerServices;

namespace Zalvedor.Core.Enc
{
    public interface IAgencyInfo
    {
        string Bigram { get; }
        string Name { get; }
        ushort Code { get; }
        string CountryCode { get; }
        string CountryName { get; }
    }
}

/*
 * A medium that combines its media information with IFileProvider access to its files and a
 * SourcePath.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Zalvedor.Core.Enc.Exchange
{
    public interface IMediaSource : IMediaInfo, IFileProvider
    {
        string SourcePath { get; }
    }
}

/*
 * Serves files beneath a folder resolved to an absolute path, with no hidden, system or
 * dot-prefixed entries excluded.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using System.IO;


namespace Support
{
    class DirectoryFileProvider : PhysicalFileProvider
    {
        public DirectoryFileProvider(string folder) : base(Path.GetFullPath(folder), ExclusionFilters.None) { }
    }

}

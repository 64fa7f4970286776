/*
 * Opens named auxiliary files as streams within the scope given by Namespace.
 */
using System.IO;

namespace Zalvedor.Core.Enc
{
    public interface IAuxiliaryFileAccessor
    {
        string Namespace { get; }
        Stream OpenAuxiliaryFile(string name);
    }
}

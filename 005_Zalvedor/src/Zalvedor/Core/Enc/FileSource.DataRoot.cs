using System.IO;

namespace Zalvedor.Core.Enc {
    public sealed partial class FileSource {
        /// <summary>
        /// The data root is kept with a trailing directory separator.
        /// </summary>
        void EnsureDataRootSuffixExists() {
            if (!dataRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                dataRoot += Path.DirectorySeparatorChar;
        }
    }
}

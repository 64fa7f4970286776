// Stand-in for the chart server's cell downloads, which are not in the tree: the server's address
// is a local folder holding one package (zip) file a cell version, named "<cell>_<edition>_<update>.zip";
// a download copies the asked package into the download folder.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ChartServer
{
    public sealed class PackageServer
    {
        public PackageServer(string address)
        {
            Folder = address;
        }

        public string Folder { get; private set; }

        /// <summary>
        /// Copies the package of the cell version into the folder and gives its path; a version the
        /// server does not hold throws <see cref="FileNotFoundException"/>.
        /// </summary>
        public async Task<string> DownloadAsync(string cellName, int edition, int update, string targetFolder, CancellationToken token)
        {
            string name = string.Concat(cellName, "_", edition.ToString(), "_", update.ToString(), ".zip");
            string source = Path.Combine(Folder, name);
            if (!File.Exists(source))
                throw new FileNotFoundException("The chart server holds no package " + name, source);
            Directory.CreateDirectory(targetFolder);
            string target = Path.Combine(targetFolder, name);
            using (FileStream from = File.OpenRead(source))
            using (FileStream to = File.Create(target))
                await from.CopyToAsync(to, 81920, token);
            return target;
        }
    }
}

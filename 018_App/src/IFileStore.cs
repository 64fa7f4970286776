using System;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Local store of the permit documents of each catalogue, filled by <see cref="FileSyncService"/>.
    /// </summary>
    public interface IFileStore
    {
        string RootDirectory { get; }

        bool FullRefresh { get; }

        PermitDocument GetDocument(Guid id);

        PermitDocument ImportDocument(Guid id, Permit record, DocumentPath path);

        Task RemoveAsync(Guid id, string name);

        void SaveDocument(Guid id, PermitDocument document);
    }
}

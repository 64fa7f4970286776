namespace Zalvedor.Core.Enc.Exchange;

/// <summary>
/// Pairs a catalog entry with the record name and numeric identifier it was read under.
/// </summary>
public struct CatalogRecord
{
    public CatalogRecord(
        string recordName,
        uint recordId,
        CatalogEntry entry
    )
    {
        RecordName = recordName;
        RecordId = recordId;
        Entry = entry;
    }

    public string RecordName { get; }

    public uint RecordId { get; }

    public CatalogEntry Entry { get; }

    public override string ToString() => $"[CatalogRecord] Record-Name={RecordName}, Record-ID={RecordId}, Entry={Entry}";
}

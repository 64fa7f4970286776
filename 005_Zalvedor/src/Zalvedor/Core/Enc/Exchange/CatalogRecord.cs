using System;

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

    /// <summary>
    /// Reads the record from its CATD field: RCNM and RCID name the record, the other subfields
    /// make the entry. Coordinates that are absent read as NaN.
    /// </summary>
    public CatalogRecord(Iso8211.ParsedRecord record)
    {
        var catd = record[Iso8211.Tag.CATD] ?? throw new Iso8211.Iso8211Exception("Catalogue record without a CATD field");
        RecordName = catd.GetString("RCNM");
        RecordId = catd["RCID"] is IConvertible id ? id.ToUInt32(System.Globalization.CultureInfo.InvariantCulture) : 0;
        Entry = new CatalogEntry(catd.GetString("FILE"), catd.GetString("LFIL"), catd.GetString("VOLM"), catd.GetString("IMPL"),
            catd.GetDouble("SLAT"), catd.GetDouble("WLON"), catd.GetDouble("NLAT"), catd.GetDouble("ELON"),
            catd.GetString("CRCS"), catd.GetString("COMT"));
    }

    public string RecordName { get; }

    public uint RecordId { get; }

    public CatalogEntry Entry { get; }

    public override string ToString() => $"[CatalogRecord] Record-Name={RecordName}, Record-ID={RecordId}, Entry={Entry}";
}

using System;
using AutoUpdater;

namespace Lanbezo.Core.Domain
{
    /// <summary>
    /// An edition of a cell as handed to the cache index (PageIndex.AddRecord).
    /// </summary>
    public sealed class ChartData
    {
        public ChartData(CellInfo cell, EditionNumber version, DateTime? date, int status)
        {
            this.Cell = cell;
            this.Version = version;
            this.Date = date;
            this.Status = status;
        }

        public CellInfo Cell { get; }

        public EditionNumber Version { get; }

        public DateTime? Date { get; }

        public int Status { get; }
    }

    public sealed class CellInfo
    {
        public CellInfo(string cellCode, Country country)
        {
            this.CellCode = cellCode;
            this.Country = country;
        }

        public string CellCode { get; }

        public Country Country { get; }
    }

    public sealed class Country
    {
        public Country(string code)
        {
            this.Code = code;
        }

        public string Code { get; }
    }

    /// <summary>
    /// Selects a cell of the cache index (PageIndex.HasMatch).
    /// </summary>
    public sealed class Criteria
    {
        public Criteria(string cellCode)
        {
            this.CellCode = cellCode;
        }

        public string CellCode { get; }
    }
}

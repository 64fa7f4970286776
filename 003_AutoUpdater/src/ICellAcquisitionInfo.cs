/*
 * Read-only record of when, and from which source and provider, a cell was obtained.
 */
using Lanbezo.Core.Services;
using System;

namespace AutoUpdater
{
    public interface ICellAcquisitionInfo
    {
        DateTime DateAcquired { get; }
        CellSource Source { get; }
        string Provider { get; }
        string AdditionalInfo { get; }
    }
}

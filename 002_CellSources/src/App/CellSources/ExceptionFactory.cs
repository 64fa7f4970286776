using System;
using System.IO;
using Zalvedor.Nautical.Ucsx.ExchangeSet;

namespace App.CellSources
{
    /// <summary>
    /// Builds the exceptions an exchange-set import raises, so callers throw them rather than
    /// compose messages.
    /// </summary>
    public abstract class ExceptionFactory
    {
        public abstract ExchangeSetImportException CreateMissingCatalogueError();

        public abstract ExchangeSetImportException CreateVersionMismatchError(ExchangeSetVersion expectedVersion, ExchangeSetVersion actualVersion);

        public abstract FileNotFoundException CreateFileNotFoundError(string missingFilePath);

        public abstract ExchangeSetImportException CreateImportFailureError(string relativeFilePath, Exception exception);

        public abstract ExchangeSetImportException CreateNoChartHoldingsError();
    }
}

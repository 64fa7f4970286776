using System;
using System.IO;
using Zalvedor.Nautical.Ucsx.ExchangeSet;

namespace App.CellSources
{
    /// <summary>
    /// A specific implementation of the <see cref="ExceptionFactory" />.
    /// </summary>
    public sealed class ExchangeSetExceptionFactory : ExceptionFactory
    {
        /// <summary>
        /// Creates an <see cref="ExchangeSetImportException" /> indicating that no catalogue was found.
        /// </summary>
        /// <returns>An instance of <see cref="ExchangeSetImportException"/>.</returns>
        public override ExchangeSetImportException CreateMissingCatalogueError()
        {
            // The message comes from the resource lookup for the current UI culture unless
            // ExchangeSetMessages.Culture overrides it.
            return new ExchangeSetImportException(ExchangeSetMessages.ExchangeSetImporter_NoCatalogue);
        }

        /// <summary>
        /// Creates an <see cref="ExchangeSetImportException" /> indicating that two versions do not match.
        /// </summary>
        /// <param name="expectedVersion">The expected version.</param>
        /// <param name="actualVersion">The actual version.</param>
        /// <returns>An instance of <see cref="ExchangeSetImportException" />.</returns>
        public override ExchangeSetImportException CreateVersionMismatchError(ExchangeSetVersion expectedVersion, ExchangeSetVersion actualVersion)
        {
            // The format string takes the expected version as {0} and the actual version as {1},
            // both as display strings.
            return new ExchangeSetImportException(string.Format(ImportMessages.ExchangeSetImporter_VersionMismatch, expectedVersion.ToDisplayString(), actualVersion.ToDisplayString()));
        }

        /// <summary>
        /// Creates a <see cref="FileNotFoundException" /> indicating that a file expected to exist doesn't exist.
        /// </summary>
        /// <param name="missingFilePath">The path of the file that expected to exist.</param>
        /// <returns>An instance of <see cref="FileNotFoundException"/>.</returns>
        public override FileNotFoundException CreateFileNotFoundError(string missingFilePath)
        {
            // The missing path is put into the message only; FileNotFoundException.FileName is
            // left unset.
            return new FileNotFoundException(string.Format(ImportMessages.ExchangeSetImporter_FileMissing, missingFilePath));
        }

        /// <summary>
        /// Creates an <see cref="ExchangeSetImportException"/> indicating that an unexpected error occurred when attempting to work with a file.
        /// </summary>
        /// <param name="relativeFilePath">Relative path of the file with which the problem occurred.</param>
        /// <param name="exception">Cause of the problem.</param>
        /// <returns>An instance of <see cref="ExchangeSetImportException" />.</returns>
        public override ExchangeSetImportException CreateImportFailureError(string relativeFilePath, Exception exception)
        {
            // The original exception is kept as the inner exception so its cause and stack trace
            // remain available.
            return new ExchangeSetImportException(String.Format(ImportMessages.ExchangeSetImporter_FileGenericException, relativeFilePath), exception);
        }

        /// <summary>
        /// Creates an <see cref="ExchangeSetImportException" /> indicating that no chart holdings were found.
        /// </summary>
        /// <returns>An instance of <see cref="ExchangeSetImportException" />.</returns>
        public override ExchangeSetImportException CreateNoChartHoldingsError()
        {
            // Like the missing catalogue error, this message has no arguments and is used exactly
            // as the resource gives it.
            return new ExchangeSetImportException(ExchangeSetMessages.ExchangeSetImporter_NoChartHoldings);
        }
    }
}

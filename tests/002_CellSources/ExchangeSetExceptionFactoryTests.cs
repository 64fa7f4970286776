using System;
using System.IO;
using App.CellSources;
using Zalvedor.Nautical.Ucsx.ExchangeSet;
using Xunit;

namespace Tests
{
    public class ExchangeSetExceptionFactoryTests
    {
        [Fact]
        public void Factory_BuildsImportErrorsWithTheirDetails()
        {
            ExceptionFactory factory = new ExchangeSetExceptionFactory();

            Assert.False(string.IsNullOrEmpty(factory.CreateMissingCatalogueError().Message));
            Assert.Contains("CATALOG.031", factory.CreateFileNotFoundError("CATALOG.031").Message);
            var cause = new IOException("disk");
            ExchangeSetImportException failure = factory.CreateImportFailureError("ENC_ROOT/GB/1.000", cause);
            Assert.Same(cause, failure.InnerException);
            Assert.Contains("ENC_ROOT/GB/1.000", failure.Message);
            Assert.Contains("3.1", factory.CreateVersionMismatchError(new ExchangeSetVersion(3, 1), new ExchangeSetVersion(2, 0)).Message);
        }
    }
}

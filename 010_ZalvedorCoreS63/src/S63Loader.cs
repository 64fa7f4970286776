/*
 * Opens encrypted S-63 chart cells. It looks up the cell's permit and checks that the permit was
 * issued for this identity and has not expired. It then optionally validates the cell's signature,
 * decrypts the cell into memory with one of the permit's two cell keys, and returns a record
 * reader over the result. LicenseForCell reports permit status without reading a cell. The
 * identity and permit provider are fixed at construction, and the permit verifier is built from
 * the identity once.
 */
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Iso8211;
using System;
using System.IO;

namespace Zalvedor.Core.S63
{
    public class S63Loader : IS63
    {
        private readonly bool _verifySignatures;
        private CellPermitVerifier? _permitVerify;

        public S63Loader(S63Identity s63, IPermitProvider permitProvider, bool verifySignatures) : this(s63, permitProvider, verifySignatures, null) { }

        public S63Loader(S63Identity s63, IPermitProvider permitProvider)
            : this(s63, permitProvider, true)
        { }

        /// <summary>
        /// Decides whether a permit has expired. The internal constructor can replace it so tests
        /// supply their own rule; otherwise it compares against the current UTC time.
        /// </summary>
        private Predicate<CellPermit> PermitExpired = DefaultPermitExpiryPredicate;

        // hook for testing
        internal S63Loader(S63Identity s63, IPermitProvider permitProvider, bool verifySignatures, Predicate<CellPermit>? permitExpiryTest)
        {
            _verifySignatures = verifySignatures;
            S63Identity = s63;
            PermitProvider = permitProvider;
            PermitExpired = permitExpiryTest ?? DefaultPermitExpiryPredicate;
            _permitVerify = S63Identity.GetPermitVerifier();
        }

        private static Predicate<CellPermit> DefaultPermitExpiryPredicate = (CellPermit p) => p.HasExpired(System.DateTime.UtcNow);

        public LicenseState LicenseForCell(string cellName)
        {
            RequireCorrectSetup();
            var permit = PermitProvider.GetChartPermit(cellName);
            if (permit is null)
                return LicenseState.InvalidOrMissing;
            // A permit is reported Valid only when it is found and not expired. A missing permit
            // yields InvalidOrMissing rather than an exception.
            if (!PermitExpired(permit))
                return LicenseState.Valid;
            else
                return LicenseState.Expired;
        }

        internal void CheckPermitIsForUPN(CellPermit permit)
        {
            RequireCorrectSetup();
            if (!_permitVerify!.CheckPermit(permit))
                throw Sse.Exception(13);
        }

        public IRecordReader Read(string path)
        {
            // The cell name is the file name without its extension, so "C:/charts/AB123456.000"
            // gives "AB123456". That name is the key for the permit lookup.
            var cellName = Path.GetFileNameWithoutExtension(path);
            // The file streams can be disposed on return because the reader is built over a
            // decrypted MemoryStream, not over fs.
            using var fs = File.OpenRead(path);
            if (_verifySignatures)
            {
                using var sigS = File.OpenRead(CellSignature.GetSignatureFileName(path));
                return Read(cellName, fs, sigS);
            }
            else
            {
                return Read(cellName, fs, null);
            }
        }

        private static long TryGetStreamLength(Stream s)
        {
            try
            {
                return s.Length;
            }
            catch (NotSupportedException)
            {
                // Streams that cannot report a length fall back to an initial capacity of 65536
                // bytes. The MemoryStream still grows as needed.
                return 16 * 4096;
            }
        }

        public IRecordReader Read(string cellName, Stream cellStream, Stream signatureStream)
        {
            var permit = PermitProvider.GetChartPermit(cellName);
            if (permit is null)
                throw Sse.Exception(21);
            CheckPermitIsForUPN(permit);
            if (PermitExpired(permit))
                throw Sse.Exception(15, cellName);
            // Signature checking and each decryption attempt rewind the stream to position 0, so a
            // non-seekable input is copied into memory first.
            if (!cellStream.CanSeek)
            {
                var ms = new MemoryStream((int)TryGetStreamLength(cellStream));
                cellStream.CopyTo(ms);
                ms.Position = 0;
                cellStream = ms;
            }
            if (_verifySignatures)
            {
                if (signatureStream is null)
                    throw Sse.Exception(9);
                // SseExceptions from validation pass through unchanged. Any other failure is
                // wrapped as code 9.
                try
                {
                    CheckSignature(cellStream, signatureStream);
                }
                catch (SseException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw Sse.Exception(e, 9);
                }
            }
            var cell = TryDecryptToMemoryStream(permit, cellStream);
            if (cell is object)
                return RecordReaderFactory.ReadStream(cell);
            else
                throw Sse.Exception(21);
        }

        private MemoryStream? TryDecryptToMemoryStream(CellPermit cp, Stream fs)
        {
            if (TryExtract(fs, cp.EncryptedCellKey1, out var csMs))
                return csMs;
            // When both keys are equal, a second attempt would repeat the one that just failed, so
            // decryption gives up.
            if (cp.EncryptedCellKey1 == cp.EncryptedCellKey2)
                return null;
            fs.Position = 0;
            if (TryExtract(fs, cp.EncryptedCellKey2, out csMs))
                return csMs;
            return null;
        }

        private void CheckSignature(Stream cellStream, Stream sigStream)
        {
            var signature = CellSignature.ReadFrom(sigStream);
            var expected = signature.Validate(cellStream, checkCert: true);
            // A data-server certificate failure maps to code 6. Every other non-Okay result maps
            // to code 9.
            if (expected != CellSignature.ValidationResult.Okay)
            {
                if (expected == CellSignature.ValidationResult.DataServerCertificateInvalid)
                    throw Sse.Exception(6);
                else
                    throw Sse.Exception(9);
            }
        }

        private void RequireCorrectSetup()
        {
            if (this.S63Identity == null)
                throw new InvalidOperationException("No S63 identity configured");
            if (PermitProvider == null)
                throw new InvalidOperationException("No S63 licence provider configured");
        }

        private bool TryExtract(Stream ms, EncryptedCellKey eck, out MemoryStream? result)
        {
            ms.Position = 0;
            try
            {
                // Any exception from key decryption or extraction counts as a wrong key, which
                // lets the caller try the other key.
                result = CellExtractor.Extract(ms, S63Identity.ObtainDecryptor(in eck));
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
            return true;
        }

        private IPermitProvider PermitProvider { get; set; }
        private S63Identity S63Identity { get; set; }
    }
}

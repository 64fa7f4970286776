// Stand-in for ZLibNet: the called members of its raw deflate stream, handing the work on to Ionic.Zlib.
using System;
using System.IO;

namespace ZLibNet
{
    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1,
    }

    /// <summary>
    /// zlib compression levels; Default is zlib's -1.
    /// </summary>
    public enum CompressionLevel
    {
        Default = -1,
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
    }

    /// <summary>
    /// Raw deflate (no zlib header) over a base stream.
    /// </summary>
    public class DeflateStream : Stream
    {
        private readonly Ionic.Zlib.DeflateStream inner;

        public DeflateStream(Stream stream, CompressionMode mode, CompressionLevel level, bool leaveOpen)
        {
            if ((int)level < -1 || (int)level > 9)
            {
                throw new ArgumentOutOfRangeException("level");
            }
            Ionic.Zlib.CompressionLevel ionicLevel = level == CompressionLevel.Default ? Ionic.Zlib.CompressionLevel.Default : (Ionic.Zlib.CompressionLevel)(int)level;
            inner = new Ionic.Zlib.DeflateStream(stream, mode == CompressionMode.Compress ? Ionic.Zlib.CompressionMode.Compress : Ionic.Zlib.CompressionMode.Decompress, ionicLevel, leaveOpen);
        }

        public override bool CanRead { get { return inner.CanRead; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return inner.CanWrite; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public override void Flush() { inner.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return inner.Read(buffer, offset, count); }
        public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

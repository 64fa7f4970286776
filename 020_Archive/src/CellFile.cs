/*
 * Unpacks an archive of cell data into files in a directory. The constructor checks a header
 * (magic number, version, encryption flag) and copies the rest of the stream into memory. When the
 * data is encrypted, it picks whichever of two keys passes a trial decryption, then decrypts and
 * unpads the body and drops a fixed-length prefix. In both cases the Deflate data is inflated into
 * a buffer that a ValueReader reads. Save then reads blocks one at a time and dispatches each to
 * the nested CellWriter visitor, which writes files and hands the chosen key on for re-encryption.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Compression;

namespace Archive
{
    public sealed class CellFile : System.IDisposable
    {
        /// <summary>
        /// Set only on the encrypted path by SelectKey, and passed to CellWriter by Save.
        /// </summary>
        private ulong cellKey;
        private ValueReader valueReader;    // reads the decompressed data.
        private bool encrypted;

        public CellFile( ulong primaryKey, ulong secondaryKey, Stream stream )
        {
            // The header is read from the stream before the rest is copied, so the copies below
            // start at the body.
            ReadHeader( stream );

            if( Encrypted )
            {
                using( MemoryStream encryptedData = new MemoryStream() )
                {
                    stream.CopyTo( encryptedData );
                    InstanceHolder115.Invoke( encryptedData, IntConstantResolver.GetInt( 164 ) );
                    // SelectKey must run before decryption; when neither key passes, it throws
                    // InvalidOperationException and no reader is created.
                    cellKey = SelectKey( encryptedData, primaryKey, secondaryKey );

                    using( MemoryStream compressedData = new MemoryStream( ByteArrayPadding.RemovePadding( new Cipher( cellKey ).Decrypt( InstanceHolder51.Invoke( encryptedData ) ) ).Skip( IntConstantResolver.GetInt( 168 ) ).ToArray() ) )     // Decrypt, skip header length
                    {
                        LoadCompressed( compressedData );     // Decompress & add raw file to stream.
                    }
                }
            }
            else
            {
                using( MemoryStream compressedData = new MemoryStream() )
                {
                    stream.CopyTo( compressedData );
                    InstanceHolder115.Invoke( compressedData, IntConstantResolver.GetInt( 172 ) );
                    LoadCompressed( compressedData );     // Decompress & add raw file to stream.
                }
            }
        }

        /// <summary>
        /// Opens the file read-only, so a missing file throws from the FileStream constructor
        /// before any header is read.
        /// </summary>
        public CellFile( ulong primaryKey, ulong secondaryKey, string fileName ) : this( primaryKey, secondaryKey, new FileStream( fileName, FileMode.Open, FileAccess.Read ) )
        {
        }

        /// <summary>
        /// ReadHeader rejects version bytes above this value and accepts equal or lower ones.
        /// </summary>
        public static int MaxVersion
        {
            get
            {
                return ValueReader.FormatVersion;
            }
        }

        /// <summary>
        /// Reads blocks until the reader reports its end, skipping null blocks instead of visiting
        /// them. Because the loop is do-while, ReadValue runs at least once even for an empty
        /// stream. The final Flush writes whatever cell data is still buffered after the last
        /// header.
        /// </summary>
        public void Save( string directory )
        {
            DirectoryCreator.Create( directory );

            using( CellWriter cellWriter = new CellWriter( cellKey, directory ) )
            {
                do
                {
                    RawBlock block = valueReader.ReadValue();
                    if( block != null )
                    {
                        block.Accept( cellWriter );
                    }

                } while( !EndOfStreamCheck.IsAtEnd( valueReader ) );

                cellWriter.Flush();
            }
        }

        /// <summary>
        /// The Deflate stream is inflated fully into memory before the ValueReader is built, so the
        /// reader only sees decompressed bytes. The caller still owns and disposes compressedData.
        /// </summary>
        private void LoadCompressed( MemoryStream compressedData )
        {
            var decompressedData = EmptyMemoryStream.Create();

            using( var deflateStream = DeflateStreamFactory.Create( compressedData, CompressionMode.Decompress ) )
            {
                deflateStream.CopyTo( decompressedData );
            }

            InstanceHolder115.Invoke( decompressedData, IntConstantResolver.GetInt( 124 ) );
            valueReader = new ValueReader( decompressedData );
        }

        /// <summary>
        /// Reads a 32-bit magic number, one version byte and one flag byte; the flag means
        /// encrypted when it is greater than a configured threshold. With version 5 and MaxVersion
        /// 4 this throws "Invalid file version '5'. Highest compatible version: 4".
        /// </summary>
        private void ReadHeader( Stream stream )
        {
            using( var reader = BinaryReaderFactory.Create( stream, AsciiEncodingSource.GetEncoding(), IntConstantResolver.GetInt( 128 ) != 0 ) )
            {
                if( reader.ReadInt32() != IntConstantResolver.GetInt( 132 ) )
                {
                    throw new Exception( "Invalid magic number" );
                }

                var version = reader.ReadByte();

                if( version > MaxVersion )
                {
                    throw new Exception( "Invalid file version" + String.Format( " '{0}'. Highest compatible version: {1}", version, MaxVersion ) );
                }

                Encrypted = reader.ReadByte() > IntConstantResolver.GetInt( 136 );
            }
        }

        /// <summary>
        /// Trial-decrypts a short prefix with a cipher built from a value derived from the key. It
        /// accepts the key only when two byte positions hold the expected values.
        /// </summary>
        private static bool IsValidKey( byte[] data, ulong key )
        {
            var decrypted = new Cipher( InstanceHolder17.Call( key ) ).Decrypt( data );
            return ( decrypted[ IntConstantResolver.GetInt( 140 ) ] == IntConstantResolver.GetInt( 144 ) && decrypted[ IntConstantResolver.GetInt( 148 ) ] == IntConstantResolver.GetInt( 152 ) );
        }

        /// <summary>
        /// The primary key wins when both pass. Only the first bytes of the buffer are tested, so
        /// each check is a small decryption.
        /// </summary>
        private static ulong SelectKey( MemoryStream encryptedData, ulong primaryKey, ulong secondaryKey )
        {
            byte[] b = InstanceHolder51.Invoke( encryptedData ).Take( IntConstantResolver.GetInt( 160 ) ).ToArray();

            if( IsValidKey( b, primaryKey ) )
            {
                return primaryKey;
            }
            else if( IsValidKey( b, secondaryKey ) )
            {
                return secondaryKey;
            }

            throw new InvalidOperationException( "Invalid key or no key provided" );
        }

        /// <summary>
        /// Does nothing when valueReader is null.
        /// </summary>
        public void Close()
        {
            if( valueReader != null )
            {
                valueReader.CloseReader();
            }
        }

        /// <summary>
        /// An explicit implementation, so using-blocks dispose through IDisposable, while code
        /// holding a CellFile calls Close.
        /// </summary>
        void IDisposable.Dispose()
        {
            Close();
        }

        public bool Encrypted
        {
            get
            {
                return encrypted;
            }
            private set
            {
                encrypted = value;
            }
        }
        /// <summary>
        /// Header blocks set the current cell file name, compressed and trailer blocks append to
        /// the cellData buffer, and Flush writes that buffer to the named file and starts a fresh
        /// one. Text and content-file blocks are written to disk immediately.
        /// </summary>
        internal sealed class CellWriter : BlockVisitor, IDisposable
        {
			private string directory;
        	private string cellFileName;

            private MemoryStream cellData; // cache for S57 cell data

            private CellKeySource key;
            private BinaryWriter cellWriter;
            /// <summary>
            /// Overwritten by each compressed block; Flush uses the last value seen, so a buffered
            /// cell is encrypted or written plain as a whole.
            /// </summary>
            private PriorityLevel priority;

            public CellWriter( ulong cellKey, string targetDirectory )
            {
                CellDirectorySetter.Set( this, targetDirectory );
                key = new CellKeySource( cellKey );
                // The buffer must exist before any visit, since compressed and trailer blocks
                // write straight into cellWriter.
                ResetBuffer();
            }

            internal string Directory
            {
                get
                {
                    return directory;
                }
                set
                {
                    directory = value;
                }
            }

            internal string CellFileName
            {
                get
                {
                    return cellFileName;
                }
                set
                {
                    cellFileName = value;
                }
            }

            /// <summary>
            /// Joins name to Directory and throws InvalidDataException unless the full path starts
            /// with the full directory path plus a separator. An empty Directory means the current
            /// directory, and the comparison ignores case. For directory "out", the name "..\x"
            /// resolves beside "out" and throws. The added separator stops "out2\x" from matching
            /// "out".
            /// </summary>
            private string CombineWithDirectory( string name )
            {
                string path = PathJoin.Combine( Directory, name );
                string root = Path.GetFullPath( String.IsNullOrEmpty( Directory ) ? "." : Directory );
                if( !root.EndsWith( Path.DirectorySeparatorChar.ToString() ) && !root.EndsWith( Path.AltDirectorySeparatorChar.ToString() ) )
                {
                    root += Path.DirectorySeparatorChar;
                }

                if( !Path.GetFullPath( path ).StartsWith( root, StringComparison.OrdinalIgnoreCase ) )
                {
                    throw new InvalidDataException( "Entry name resolves outside the target directory" );
                }

                return path;
            }

            /// <summary>
            /// Replaces both the buffer and its writer; callers dispose the old pair first, as
            /// Flush does.
            /// </summary>
            private void ResetBuffer()
            {
                cellData = EmptyMemoryStream.Create();
                cellWriter = BinaryWriterFactory.Create( cellData );
            }

            internal override void VisitText( TextBlock text )
            {
                // The output name is CellFileName with its last character changed by
                // TextBlock.IncrementLastChar, and the text is written with an ASCII charset.
                FileTextWriter.WriteAllText( CombineWithDirectory( TextBlock.IncrementLastChar( CellFileName ) ), TextBlockText.Get( text ), AsciiCharset.GetEncoding() );
            }

            internal override void VisitTrailer( TrailerBlock trailer )
            {
                // Appends the trailer bytes to the stream underneath cellWriter, so they end up in
                // the current cell buffer.
                StreamBlockWriter.Write( BinaryWriterStream.Get( cellWriter ), RawBlockData.Get( trailer ), IntConstantResolver.GetInt( 8464 ), (int)ByteArrayLength.GetLength( RawBlockData.Get( trailer ) ) );
            }

            internal override void VisitHeader( HeaderBlock header )
            {
                // Past the size threshold, the buffered cell is written under the old name before
                // the new name replaces it. Below it, the buffered data stays and is later written
                // under the new name.
                if( StreamLength.Get( cellData ) > IntConstantResolver.GetInt( 8472 ) ) {
                    Flush();
                }

                // The header bytes are decoded as ASCII and trimmed to form the file name.
                CellFileNameSetter.Set( this, TextTrimmer.Trim( BytesToText.GetString( AsciiCharset.GetEncoding(), RawBlockData.Get( header ) ) ) );
            }

            internal override void VisitCompressed( CompressedBlock compressed )
            {
                priority = BlockPriority.Get( compressed );

                using( MemoryStream outStream = EmptyMemoryStream.Create() )
                {
                    using( MemoryStream inStream = MemoryStreamOver.Create( RawBlockData.Get( compressed ) ) )
                    {
                        using( var archiveWriter = new ArchiveWriter( inStream, outStream ) )
                        {
                            // The ArchiveWriter is disposed before outStream is used further.
                            archiveWriter.Advance();
                        }

                        InstanceHolder115.Invoke( outStream, IntConstantResolver.GetInt( 8480 ) );

                        using( var routedStream = EmptyMemoryStream.Create() )
                        {
                            // The block's priority chooses how outStream is routed into
                            // routedStream, and the routed bytes are appended to the cell buffer.
                            TransformRouter.RouteStream( BlockPriority.Get( compressed ), outStream, routedStream );
                            ByteArrayWriter.WriteBytes( cellWriter, InstanceHolder51.Invoke( routedStream ) );
                        }
                    }
                }
            }

            internal override void VisitFile( ContentFile file )
            {
                // Content files go straight to disk under their own names, which
                // CombineWithDirectory checks first.
                FileBytesWriter.Write( CombineWithDirectory( ContentFileName.Get( file ) ), RawBlockData.Get( file ) );
            }

            /// <summary>
            /// Writes the buffer to CellFileName, padded and encrypted with a stream keyed from the
            /// cell key when priority is not None, and as plain bytes otherwise. It then disposes
            /// and recreates the buffer so the next cell starts empty. Save calls it once more at
            /// the end, so it also runs when little or nothing is buffered.
            /// </summary>
            internal void Flush()
            {
                byte[] data = InstanceHolder51.Invoke( cellData );

                if( priority != PriorityLevel.None )
                {
                    // need to encrypt.
                    data = ByteArrayPadding.PadToBlock( data );

                    string fileName = CombineWithDirectory( CellFileName );

                    using( var encryptedStream = ResourceLoader.OpenStream( KeyStringConverter.Convert( CellKeyExtractor.Extract( key ) ), MemoryStreamOver.Create( data ) ) )
                    {
                        using( var fileStream = FileStreamFactory.Create( fileName, FileMode.Create ) )
                        {
                            var encryptedData = InstanceHolder51.Invoke( MemoryStreamCast.AsMemoryStream( encryptedStream ) );
                            StreamBlockWriter.Write( fileStream, encryptedData, IntConstantResolver.GetInt( 8492 ), (int)ByteArrayLength.GetLength( encryptedData ) );
                        }
                    }
                }
                else
                {
                    FileBytesWriter.Write( CombineWithDirectory( CellFileName ), data.ToArray() );
                }

                cellWriter.Dispose();
                cellData.Dispose();

                ResetBuffer();
            }

            /// <summary>
            /// Releases only the buffer, so unflushed data is lost; this is why Save calls Flush
            /// before disposal.
            /// </summary>
            public void Dispose()
            {
                cellWriter.Dispose();
                cellData.Dispose();
            }
        }
    }
}

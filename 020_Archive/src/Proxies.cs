/*
 * Holds small static helpers for the archive code, a few enums, and a handful of process-wide
 * static fields. Most helpers forward one call to the .NET base library, covering streams, binary
 * readers and writers, encodings, paths, files, bit conversion, deflate and formatting; others
 * read or set one property of another archive type such as BitWriter, CellFile.CellWriter or a
 * block. None of the helper methods keeps state between calls, so they need no call order beyond
 * what the wrapped API needs. Many sealed holder classes carry only a static readonly instance of
 * themselves, created by the type initializer before first use. The static fields FlagList.Flags,
 * ReaderHolder2.Reader, BitSetHolder.Bits, ByteBufferHolder.Buffer and TextTables.Lookup start
 * null and are shared by all callers once assigned.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.IO;
using Ionic.Zlib;
using System.Collections;
namespace Archive
{
    /// <summary>
    /// Carries one static instance of itself and no other members; it has no constructor, so the
    /// implicit one still lets other instances be made, and the singleton is only a convention.
    /// </summary>
    internal sealed class InstanceHolder01
    {
        internal static readonly InstanceHolder01 Instance = new InstanceHolder01();
    }
    internal sealed class InstanceHolder02
    {
        internal static readonly InstanceHolder02 Instance = new InstanceHolder02();
    }
    internal sealed class InstanceHolder03
    {
        internal static readonly InstanceHolder03 Instance = new InstanceHolder03();
    }
    internal sealed class InstanceHolder04
    {
        internal static readonly InstanceHolder04 Instance = new InstanceHolder04();
        /// <summary>
        /// Default is created separately from Instance, so the two fields hold different objects
        /// and a reference comparison between them is false; code that picks one of them must keep
        /// using the same one.
        /// </summary>
        protected internal static readonly InstanceHolder04 Default = new InstanceHolder04();
    }
    internal sealed class InstanceHolder05
    {
        /// <summary>
        /// In a sealed class nothing can derive, so protected internal here reaches the same code
        /// as internal.
        /// </summary>
        protected internal static readonly InstanceHolder05 Default = new InstanceHolder05();
    }
    internal sealed class InstanceHolder06
    {
        internal static readonly InstanceHolder06 Instance = new InstanceHolder06();
    }
    internal sealed class InvariantCultureSource
    {
        /// <summary>
        /// Returns the culture-independent format provider, so numbers format the same on every
        /// machine; for example 1234.5 becomes "1234.5" even where the current culture would write
        /// "1234,5".
        /// </summary>
        internal static IFormatProvider Get()
        {
            return System.Globalization.CultureInfo.InvariantCulture;
        }
        internal static readonly InvariantCultureSource Instance = new InvariantCultureSource();
    }
    internal sealed class InstanceHolder08
    {
        internal static readonly InstanceHolder08 Instance = new InstanceHolder08();
    }
    internal sealed class InstanceHolder09
    {
        protected internal static readonly InstanceHolder09 Default = new InstanceHolder09();
    }
    internal sealed class InstanceHolder10
    {
        internal static readonly InstanceHolder10 Instance = new InstanceHolder10();
    }
    internal sealed class InstanceHolder11
    {
        protected internal static readonly InstanceHolder11 Default = new InstanceHolder11();
    }
    internal sealed class InstanceHolder12
    {
        protected internal static readonly InstanceHolder12 Default = new InstanceHolder12();
    }
    internal sealed class InstanceHolder13
    {
        protected internal static readonly InstanceHolder13 Default = new InstanceHolder13();
    }
    internal sealed class InvalidOperationFactory
    {
        /// <summary>
        /// Only builds the exception and returns it; the caller must throw it itself, and nothing
        /// happens if the return value is ignored.
        /// </summary>
        internal static Exception Create(string message)
        {
            return new InvalidOperationException(message);
        }
        internal static readonly InvalidOperationFactory Instance = new InvalidOperationFactory();
    }
    /// <summary>
    /// The named values start at 1, so default(Level) is 0, which matches no member; an
    /// uninitialised Level field will not equal Low.
    /// </summary>
    public enum Level : int
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
    /// <summary>
    /// The values jump from 3 to 255, so a cast such as (Priority)7 compiles but names no member
    /// and Enum.IsDefined returns false for it; 255 is also the largest value that still fits in
    /// one byte.
    /// </summary>
    public enum Priority : int
    {
        Minimum = 1,
        Normal = 2,
        Elevated = 3,
        Maximum = 255
    }
    internal sealed class InstanceHolder15
    {
        protected internal static readonly InstanceHolder15 Default = new InstanceHolder15();
    }
    internal sealed class InstanceHolder16
    {
        protected internal static readonly InstanceHolder16 Default = new InstanceHolder16();
    }
    internal sealed class FlagList
    {
        /// <summary>
        /// Shared mutable list, null until some code assigns it; every reader sees the same list,
        /// so adding to it in one place changes what all other users see.
        /// </summary>
        internal static List<bool> Flags;
    }
    internal sealed class InstanceHolder17
    {
        /// <summary>
        /// Builds a KeyMaterial from the 64-bit key and returns its Text;
        /// KeyStringConverter.Convert does the same thing, so both give the same string for the
        /// same key.
        /// </summary>
        internal static string Call(ulong key)
        {
            return new KeyMaterial(key).Text;
        }
        internal static readonly InstanceHolder17 Instance = new InstanceHolder17();
    }
    internal sealed class InstanceHolder18
    {
        protected internal static readonly InstanceHolder18 Default = new InstanceHolder18();
    }
    internal sealed class InstanceHolder19
    {
        internal static readonly InstanceHolder19 Instance = new InstanceHolder19();
    }
    internal sealed class InstanceHolder20
    {
        protected internal static readonly InstanceHolder20 Default = new InstanceHolder20();
    }
    internal sealed class InstanceHolder21
    {
        internal static readonly InstanceHolder21 Instance = new InstanceHolder21();
    }
    internal sealed class InstanceHolder22
    {
        internal static readonly InstanceHolder22 Instance = new InstanceHolder22();
    }
    internal sealed class InstanceHolder23
    {
        protected internal static readonly InstanceHolder23 Default = new InstanceHolder23();
    }
    internal sealed class InstanceHolder24
    {
        internal static readonly InstanceHolder24 Instance = new InstanceHolder24();
    }
    internal sealed class InstanceHolder25
    {
        internal static readonly InstanceHolder25 Instance = new InstanceHolder25();
    }
    internal sealed class InstanceHolder26
    {
        internal static readonly InstanceHolder26 Instance = new InstanceHolder26();
    }
    internal sealed class RawBlockData
    {
        /// <summary>
        /// Returns whatever block.Data returns, without copying it here.
        /// </summary>
        internal static byte[] Get(RawBlock block)
        {
            return block.Data;
        }
        internal static readonly RawBlockData Instance = new RawBlockData();
        protected internal static readonly RawBlockData Default = new RawBlockData();
    }
    internal sealed class StreamByteWriter
    {
        /// <summary>
        /// Writes one byte at the stream's current position and moves the position forward by one;
        /// a read-only stream throws NotSupportedException.
        /// </summary>
        internal static void WriteByte(Stream stream, byte value)
        {
            stream.WriteByte(value);
        }
        protected internal static readonly StreamByteWriter Default = new StreamByteWriter();
    }
    internal sealed class InstanceHolder29
    {
        internal static readonly InstanceHolder29 Instance = new InstanceHolder29();
    }
    internal sealed class WastedBitsSetter
    {
        /// <summary>
        /// Assigns BitWriter.WastedBits; WastedBitsGetter reads the same property back.
        /// </summary>
        internal static void Set(BitWriter writer, int value)
        {
            writer.WastedBits = value;
        }
        internal static readonly WastedBitsSetter Instance = new WastedBitsSetter();
    }
    internal sealed class InstanceHolder31
    {
        internal static readonly InstanceHolder31 Instance = new InstanceHolder31();
    }
    internal sealed class InstanceHolder32
    {
        internal static readonly InstanceHolder32 Instance = new InstanceHolder32();
    }
    internal sealed class InstanceHolder33
    {
        internal static readonly InstanceHolder33 Instance = new InstanceHolder33();
    }
    internal sealed class InstanceHolder34
    {
        internal static readonly InstanceHolder34 Instance = new InstanceHolder34();
    }
    internal sealed class InstanceHolder35
    {
        internal static readonly InstanceHolder35 Instance = new InstanceHolder35();
    }
    internal sealed class InstanceHolder36
    {
        internal static readonly InstanceHolder36 Instance = new InstanceHolder36();
    }
    internal sealed class InstanceHolder37
    {
        internal static readonly InstanceHolder37 Instance = new InstanceHolder37();
    }
    internal sealed class InstanceHolder38
    {
        internal static readonly InstanceHolder38 Instance = new InstanceHolder38();
    }
    internal sealed class InstanceHolder39
    {
        protected internal static readonly InstanceHolder39 Default = new InstanceHolder39();
    }
    internal sealed class InstanceHolder40
    {
        internal static readonly InstanceHolder40 Instance = new InstanceHolder40();
    }
    internal sealed class InstanceHolder41
    {
        protected internal static readonly InstanceHolder41 Default = new InstanceHolder41();
    }
    internal sealed class CellFileNameSetter
    {
        /// <summary>
        /// Assigns CellWriter.CellFileName; CellDirectorySetter sets the writer's Directory in the
        /// same way.
        /// </summary>
        internal static void Set(CellFile.CellWriter writer, string value)
        {
            writer.CellFileName = value;
        }
        internal static readonly CellFileNameSetter Instance = new CellFileNameSetter();
    }
    internal sealed class InstanceHolder43
    {
        protected internal static readonly InstanceHolder43 Default = new InstanceHolder43();
    }
    internal sealed class TextBlockText
    {
        internal static string Get(TextBlock block)
        {
            return block.Text;
        }
        protected internal static readonly TextBlockText Default = new TextBlockText();
    }
    internal sealed class InstanceHolder45
    {
        protected internal static readonly InstanceHolder45 Default = new InstanceHolder45();
    }
    internal sealed class InstanceHolder46
    {
        protected internal static readonly InstanceHolder46 Default = new InstanceHolder46();
    }
    internal sealed class InstanceHolder47
    {
        internal static readonly InstanceHolder47 Instance = new InstanceHolder47();
    }
    internal sealed class ByteListItem
    {
        /// <summary>
        /// The exception for an index out of range depends on the list type passed in: an array
        /// throws IndexOutOfRangeException, while List&lt;byte&gt; throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static byte Get(IReadOnlyList<byte> list, int index)
        {
            return list[index];
        }
        protected internal static readonly ByteListItem Default = new ByteListItem();
    }
    internal sealed class InstanceHolder49
    {
        protected internal static readonly InstanceHolder49 Default = new InstanceHolder49();
    }
    internal sealed class InstanceHolder50
    {
        internal static readonly InstanceHolder50 Instance = new InstanceHolder50();
    }
    internal sealed class InstanceHolder51
    {
        /// <summary>
        /// MemoryStream.ToArray copies the whole contents no matter where Position stands, so the
        /// result is the same after a seek; later writes to the stream do not change the returned
        /// array.
        /// </summary>
        internal static byte[] Invoke(MemoryStream stream)
        {
            return stream.ToArray();
        }
        protected internal static readonly InstanceHolder51 Default = new InstanceHolder51();
    }
    internal sealed class PathJoin
    {
        /// <summary>
        /// If second is a rooted path, Path.Combine drops first and returns second, so
        /// Combine("data", "C:\\x.bin") gives "C:\\x.bin"; otherwise Combine("data", "x.bin") gives
        /// "data\\x.bin" on Windows.
        /// </summary>
        internal static string Combine(string first, string second)
        {
            return Path.Combine(first, second);
        }
        internal static readonly PathJoin Instance = new PathJoin();
    }
    internal sealed class InstanceHolder53
    {
        internal static readonly InstanceHolder53 Instance = new InstanceHolder53();
    }
    internal sealed class InstanceHolder54
    {
        protected internal static readonly InstanceHolder54 Default = new InstanceHolder54();
    }
    internal sealed class InstanceHolder55
    {
        protected internal static readonly InstanceHolder55 Default = new InstanceHolder55();
    }
    internal sealed class DirectoryName
    {
        /// <summary>
        /// Path.GetDirectoryName("a/b/c.txt") gives "a/b"; for a root such as "C:\\" or for a null
        /// path it returns null, so the result may need a null check before it is passed to
        /// DirectoryCreator or PathJoin.
        /// </summary>
        internal static string Of(string path)
        {
            return Path.GetDirectoryName(path);
        }
        internal static readonly DirectoryName Instance = new DirectoryName();
    }
    internal sealed class TextTrimmer
    {
        /// <summary>
        /// Removes leading and trailing white space, so "  ab " becomes "ab"; a null text throws
        /// NullReferenceException because Trim is an instance call.
        /// </summary>
        internal static string Trim(string text)
        {
            return text.Trim();
        }
        protected internal static readonly TextTrimmer Default = new TextTrimmer();
    }
    internal sealed class UIntBytes
    {
        /// <summary>
        /// Gives four bytes in the machine's byte order; on a little-endian machine 1u becomes {1,
        /// 0, 0, 0}, so files written this way depend on the endianness of the writing machine.
        /// </summary>
        internal static byte[] Get(uint value)
        {
            return BitConverter.GetBytes(value);
        }
        internal static readonly UIntBytes Instance = new UIntBytes();
    }
    internal sealed class InstanceHolder59
    {
        protected internal static readonly InstanceHolder59 Default = new InstanceHolder59();
    }
    internal sealed class InstanceHolder60
    {
        internal static readonly InstanceHolder60 Instance = new InstanceHolder60();
    }
    internal sealed class ExecutingAssembly
    {
        /// <summary>
        /// GetExecutingAssembly returns the assembly whose code calls it, and that is this method,
        /// so the result is the assembly holding these helpers, whoever calls Get.
        /// </summary>
        internal static System.Reflection.Assembly Get()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
        internal static readonly ExecutingAssembly Instance = new ExecutingAssembly();
    }
    internal sealed class InstanceHolder62
    {
        internal static readonly InstanceHolder62 Instance = new InstanceHolder62();
    }
    internal sealed class InstanceHolder63
    {
        protected internal static readonly InstanceHolder63 Default = new InstanceHolder63();
    }
    internal sealed class InstanceHolder64
    {
        protected internal static readonly InstanceHolder64 Default = new InstanceHolder64();
    }
    internal sealed class InstanceHolder65
    {
        protected internal static readonly InstanceHolder65 Default = new InstanceHolder65();
    }
    internal sealed class InstanceHolder66
    {
        protected internal static readonly InstanceHolder66 Default = new InstanceHolder66();
    }
    internal sealed class InstanceHolder67
    {
        protected internal static readonly InstanceHolder67 Default = new InstanceHolder67();
    }
    internal sealed class InstanceHolder68
    {
        internal static readonly InstanceHolder68 Instance = new InstanceHolder68();
    }
    internal sealed class InstanceHolder69
    {
        internal static readonly InstanceHolder69 Instance = new InstanceHolder69();
    }
    /// <summary>
    /// As with Level, default(Mode) is 0 and matches none of Read, Write or Append.
    /// </summary>
    public enum Mode : int
    {
        Read = 1,
        Write = 2,
        Append = 3
    }
    internal sealed class BlockPriority
    {
        /// <summary>
        /// The return type is PriorityLevel, a different type from the Priority enum declared in
        /// this file, so the result cannot be compared with Priority values without a conversion.
        /// </summary>
        internal static PriorityLevel Get(CompressedBlock block)
        {
            return block.Priority;
        }
        internal static readonly BlockPriority Instance = new BlockPriority();
        protected internal static readonly BlockPriority Default = new BlockPriority();
    }
    internal sealed class InstanceHolder71
    {
        protected internal static readonly InstanceHolder71 Default = new InstanceHolder71();
    }
    internal sealed class InstanceHolder72
    {
        internal static readonly InstanceHolder72 Instance = new InstanceHolder72();
    }
    internal sealed class InstanceHolder73
    {
        protected internal static readonly InstanceHolder73 Default = new InstanceHolder73();
    }
    internal sealed class InstanceHolder74
    {
        protected internal static readonly InstanceHolder74 Default = new InstanceHolder74();
        internal static readonly InstanceHolder74 Instance = new InstanceHolder74();
    }
    internal sealed class InstanceHolder75
    {
        internal static readonly InstanceHolder75 Instance = new InstanceHolder75();
    }
    internal sealed class InstanceHolder76
    {
        protected internal static readonly InstanceHolder76 Default = new InstanceHolder76();
    }
    /// <summary>
    /// Lookup is public and starts null until a tree is assigned; characters and frequencies are
    /// private and start null as well.
    /// </summary>
    public static class TextTables
    {
        private static char[] characters;
        private static int[] frequencies;
        public static HuffmanTree<char> Lookup;
    }
    internal sealed class InstanceHolder77
    {
        protected internal static readonly InstanceHolder77 Default = new InstanceHolder77();
    }
    internal sealed class ByteArrayWriter
    {
        /// <summary>
        /// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so a reader must
        /// already know the count to read them back; a null array throws ArgumentNullException, and
        /// WriteBytes behaves the same way.
        /// </summary>
        internal static void Write(BinaryWriter writer, byte[] data)
        {
            writer.Write(data);
        }
        internal static void WriteBytes(BinaryWriter writer, byte[] data)
        {
            writer.Write(data);
        }
        protected internal static readonly ByteArrayWriter Default = new ByteArrayWriter();
    }
    internal sealed class InstanceHolder79
    {
        protected internal static readonly InstanceHolder79 Default = new InstanceHolder79();
    }
    internal sealed class WastedBitsGetter
    {
        /// <summary>
        /// Reads BitWriter.WastedBits; WastedBitsSetter assigns the same property.
        /// </summary>
        internal static int Get(BitWriter writer)
        {
            return writer.WastedBits;
        }
        internal static readonly WastedBitsGetter Instance = new WastedBitsGetter();
    }
    internal sealed class InstanceHolder81
    {
        protected internal static readonly InstanceHolder81 Default = new InstanceHolder81();
    }
    internal sealed class InstanceHolder82
    {
        internal static readonly InstanceHolder82 Instance = new InstanceHolder82();
    }
    internal sealed class InstanceHolder83
    {
        protected internal static readonly InstanceHolder83 Default = new InstanceHolder83();
    }
    internal sealed class InstanceHolder84
    {
        protected internal static readonly InstanceHolder84 Default = new InstanceHolder84();
    }
    internal sealed class InstanceHolder85
    {
        protected internal static readonly InstanceHolder85 Default = new InstanceHolder85();
    }
    internal sealed class InstanceHolder86
    {
        protected internal static readonly InstanceHolder86 Default = new InstanceHolder86();
    }
    internal sealed class InstanceHolder87
    {
        internal static readonly InstanceHolder87 Instance = new InstanceHolder87();
    }
    internal sealed class InstanceHolder88
    {
        internal static readonly InstanceHolder88 Instance = new InstanceHolder88();
    }
    internal sealed class CellDirectorySetter
    {
        internal static void Set(CellFile.CellWriter writer, string value)
        {
            writer.Directory = value;
        }
        internal static readonly CellDirectorySetter Instance = new CellDirectorySetter();
    }
    internal sealed class InstanceHolder90
    {
        protected internal static readonly InstanceHolder90 Default = new InstanceHolder90();
    }
    internal sealed class InstanceHolder91
    {
        internal static readonly InstanceHolder91 Instance = new InstanceHolder91();
    }
    internal sealed class InstanceHolder92
    {
        internal static readonly InstanceHolder92 Instance = new InstanceHolder92();
    }
    internal sealed class InstanceHolder93
    {
        internal static readonly InstanceHolder93 Instance = new InstanceHolder93();
    }
    internal sealed class InstanceHolder94
    {
        internal static readonly InstanceHolder94 Instance = new InstanceHolder94();
    }
    internal sealed class PowerFunction
    {
        /// <summary>
        /// Math.Pow(2, 10) gives 1024.0; Pow(x, 0) is 1 for any x, NaN included, and a result too
        /// large for a double comes back as positive infinity rather than throwing.
        /// </summary>
        internal static double Pow(double x, double y)
        {
            return Math.Pow(x, y);
        }
        internal static readonly PowerFunction Instance = new PowerFunction();
    }
    internal sealed class InstanceHolder96
    {
        protected internal static readonly InstanceHolder96 Default = new InstanceHolder96();
    }
    internal sealed class InstanceHolder97
    {
        internal static readonly InstanceHolder97 Instance = new InstanceHolder97();
    }
    internal sealed class EndOfStreamCheck
    {
        /// <summary>
        /// Returns the reader's EndOfStream property; the helper adds no check of its own.
        /// </summary>
        internal static bool IsAtEnd(ValueReader reader)
        {
            return reader.EndOfStream;
        }
        protected internal static readonly EndOfStreamCheck Default = new EndOfStreamCheck();
    }
    internal sealed class InstanceHolder99
    {
        protected internal static readonly InstanceHolder99 Default = new InstanceHolder99();
    }
    internal sealed class InstanceHolder100
    {
        internal static readonly InstanceHolder100 Instance = new InstanceHolder100();
    }
    internal sealed class InstanceHolder101
    {
        internal static readonly InstanceHolder101 Instance = new InstanceHolder101();
        protected internal static readonly InstanceHolder101 Default = new InstanceHolder101();
    }
    internal sealed class InstanceHolder102
    {
        protected internal static readonly InstanceHolder102 Default = new InstanceHolder102();
    }
    internal sealed class InstanceHolder103
    {
        protected internal static readonly InstanceHolder103 Default = new InstanceHolder103();
    }
    internal sealed class InstanceHolder104
    {
        /// <summary>
        /// Like InvalidOperationFactory.Create, it returns a CryptographicException carrying the
        /// message without throwing it.
        /// </summary>
        internal static Exception Invoke(string message)
        {
            return new System.Security.Cryptography.CryptographicException(message);
        }
        internal static readonly InstanceHolder104 Instance = new InstanceHolder104();
    }
    internal sealed class InstanceHolder105
    {
        protected internal static readonly InstanceHolder105 Default = new InstanceHolder105();
    }
    internal sealed class InstanceHolder106
    {
        internal static readonly InstanceHolder106 Instance = new InstanceHolder106();
    }
    internal sealed class InstanceHolder107
    {
        internal static readonly InstanceHolder107 Instance = new InstanceHolder107();
    }
    internal sealed class InstanceHolder108
    {
        internal static readonly InstanceHolder108 Instance = new InstanceHolder108();
        protected internal static readonly InstanceHolder108 Default = new InstanceHolder108();
    }
    /// <summary>
    /// Off is 2 rather than 0, so default(Toggle) is neither On nor Off, and a test written as "not
    /// On" also accepts that unnamed zero.
    /// </summary>
    public enum Toggle : int
    {
        On = 1,
        Off = 2
    }
    internal sealed class IntAbsolute
    {
        /// <summary>
        /// Math.Abs(int.MinValue) throws OverflowException, because +2147483648 does not fit in an
        /// int; every other input returns its magnitude, so -5 gives 5.
        /// </summary>
        internal static int Abs(int value)
        {
            return Math.Abs(value);
        }
        internal static readonly IntAbsolute Instance = new IntAbsolute();
    }
    internal sealed class InstanceHolder110
    {
        internal static readonly InstanceHolder110 Instance = new InstanceHolder110();
    }
    internal sealed class InstanceHolder111
    {
        internal static readonly InstanceHolder111 Instance = new InstanceHolder111();
    }
    internal sealed class InstanceHolder112
    {
        protected internal static readonly InstanceHolder112 Default = new InstanceHolder112();
    }
    internal sealed class InstanceHolder113
    {
        protected internal static readonly InstanceHolder113 Default = new InstanceHolder113();
    }
    internal sealed class InstanceHolder114
    {
        protected internal static readonly InstanceHolder114 Default = new InstanceHolder114();
    }
    internal sealed class InstanceHolder115
    {
        /// <summary>
        /// Setting Position on a stream that cannot seek throws NotSupportedException; a position
        /// past the end is allowed, and writing there fills the gap on a MemoryStream.
        /// </summary>
        internal static void Invoke(Stream stream, long position)
        {
            stream.Position = position;
        }
        protected internal static readonly InstanceHolder115 Default = new InstanceHolder115();
    }
    internal sealed class InstanceHolder116
    {
        protected internal static readonly InstanceHolder116 Default = new InstanceHolder116();
    }
    internal sealed class InstanceHolder117
    {
        protected internal static readonly InstanceHolder117 Default = new InstanceHolder117();
    }
    internal sealed class InstanceHolder118
    {
        internal static readonly InstanceHolder118 Instance = new InstanceHolder118();
    }
    internal sealed class DeflateStreamFactory
    {
        /// <summary>
        /// The names are fully qualified because Ionic.Zlib, also imported, declares its own
        /// DeflateStream and CompressionMode; without the prefix the names would be ambiguous. This
        /// constructor does not leave the inner stream open, so disposing the deflate stream also
        /// closes the stream it wraps.
        /// </summary>
        internal static System.IO.Compression.DeflateStream Create(Stream stream, System.IO.Compression.CompressionMode mode)
        {
            return new System.IO.Compression.DeflateStream(stream, mode);
        }
        internal static readonly DeflateStreamFactory Instance = new DeflateStreamFactory();
    }
    internal sealed class InstanceHolder120
    {
        protected internal static readonly InstanceHolder120 Default = new InstanceHolder120();
    }
    internal sealed class IntFormatter
    {
        /// <summary>
        /// The int is passed by ref only so it is not copied; it is not changed, and 255 with
        /// format "X2" gives "FF", while 42 with "D4" gives "0042".
        /// </summary>
        internal static string Format(ref int value, string format, IFormatProvider provider)
        {
            return value.ToString(format, provider);
        }
        internal static readonly IntFormatter Instance = new IntFormatter();
    }
    internal sealed class InstanceHolder122
    {
        internal static readonly InstanceHolder122 Instance = new InstanceHolder122();
    }
    internal sealed class ReaderHolder2
    {
        /// <summary>
        /// Shared reader field, null until assigned; every user reads and advances the same
        /// underlying stream, so one caller's reads change the position the next caller sees.
        /// </summary>
        internal static BinaryReader Reader;
    }
    internal sealed class InstanceHolder123
    {
        protected internal static readonly InstanceHolder123 Default = new InstanceHolder123();
    }
    internal sealed class InstanceHolder124
    {
        protected internal static readonly InstanceHolder124 Default = new InstanceHolder124();
    }
    internal sealed class InstanceHolder125
    {
        protected internal static readonly InstanceHolder125 Default = new InstanceHolder125();
    }
    internal sealed class BitSetHolder
    {
        /// <summary>
        /// Shared BitArray, null until assigned; BitArrayBit.Get reads single bits from an array
        /// such as this one.
        /// </summary>
        internal static BitArray Bits;
    }
    internal sealed class InstanceHolder126
    {
        internal static readonly InstanceHolder126 Instance = new InstanceHolder126();
    }
    internal sealed class BitArrayBit
    {
        /// <summary>
        /// BitArray.Get throws ArgumentOutOfRangeException when index is negative or not less than
        /// the array's Length.
        /// </summary>
        internal static bool Get(BitArray array, int index)
        {
            return array.Get(index);
        }
        protected internal static readonly BitArrayBit Default = new BitArrayBit();
    }
    internal sealed class InstanceHolder128
    {
        protected internal static readonly InstanceHolder128 Default = new InstanceHolder128();
    }
    internal sealed class InstanceHolder129
    {
        internal static readonly InstanceHolder129 Instance = new InstanceHolder129();
    }
    internal sealed class InstanceHolder130
    {
        protected internal static readonly InstanceHolder130 Default = new InstanceHolder130();
    }
    internal sealed class ByteBufferHolder
    {
        /// <summary>
        /// Shared byte array, null until assigned; all users see the same contents, so a write
        /// through one reference shows in the others.
        /// </summary>
        internal static byte[] Buffer;
    }
    internal sealed class InstanceHolder131
    {
        internal static readonly InstanceHolder131 Instance = new InstanceHolder131();
    }
    internal sealed class InstanceHolder132
    {
        protected internal static readonly InstanceHolder132 Default = new InstanceHolder132();
    }
    internal sealed class InstanceHolder133
    {
        protected internal static readonly InstanceHolder133 Default = new InstanceHolder133();
    }
    internal sealed class TextToBytes
    {
        /// <summary>
        /// Non-ASCII characters become '?' when encoding is ASCII, so the byte count may equal the
        /// text length even though information is lost; a null text throws ArgumentNullException.
        /// </summary>
        internal static byte[] GetBytes(System.Text.Encoding encoding, string text)
        {
            return encoding.GetBytes(text);
        }
    }
    internal sealed class BinaryWriterStream
    {
        internal static Stream Get(BinaryWriter writer)
        {
            return writer.BaseStream;
        }
    }
    internal sealed class ByteDump
    {
        /// <summary>
        /// Forwards to the DumpHex extension on the byte array, passing the same arguments in the
        /// same order.
        /// </summary>
        internal static void Write(byte[] data, bool showAll, int rowSize, string caller)
        {
            data.DumpHex(showAll, rowSize, caller);
        }
    }
    internal sealed class CellKeyExtractor
    {
        internal static ulong Extract(CellKeySource source)
        {
            return source.Key;
        }
    }
    internal sealed class DecoderHolder
    {
        /// <summary>
        /// Reads four bytes starting at offset, in machine byte order; offset + 4 must not exceed
        /// data.Length, or it throws ArgumentException. Bytes from IntBytes.Get(x) read back at
        /// offset 0 give x again on the same machine.
        /// </summary>
        internal static int Invoke(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }
    }
    internal sealed class BitWriterStreamSetter
    {
        internal static void Set(BitWriter writer, Stream stream)
        {
            writer.BaseStream = stream;
        }
    }
    internal sealed class FileBytesWriter
    {
        /// <summary>
        /// File.WriteAllBytes creates the file or replaces an existing one completely; the folder
        /// must already exist, or it throws DirectoryNotFoundException, so DirectoryCreator.Create
        /// can run first. Write does the same.
        /// </summary>
        internal static void WriteAllBytes(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }
        internal static void Write(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }
    }
    internal sealed class IntParser
    {
        /// <summary>
        /// int.Parse with only a provider uses NumberStyles.Integer, so " -42 " parses to -42,
        /// while "1.0" throws FormatException and "3000000000" throws OverflowException.
        /// </summary>
        internal static int Parse(string text, IFormatProvider provider)
        {
            return int.Parse(text, provider);
        }
    }
    internal sealed class BinaryReaderStream
    {
        /// <summary>
        /// Returns the stream the reader wraps; moving its Position changes where the reader's next
        /// read starts.
        /// </summary>
        internal static Stream Get(BinaryReader reader)
        {
            return reader.BaseStream;
        }
    }
    internal sealed class FinalizerSuppressor
    {
        internal static void Suppress(object value)
        {
            // Stops the runtime from calling the object's finalizer; a null value throws
            // ArgumentNullException.
            GC.SuppressFinalize(value);
        }
    }
    internal sealed class StringEquality
    {
        /// <summary>
        /// String == compares character by character, ordinally and case-sensitively, so "A" and
        /// "a" differ; two null strings are equal, and null never equals "".
        /// </summary>
        internal static bool AreEqual(string first, string second)
        {
            return first == second;
        }
    }
    internal sealed class BinaryWriterFactory
    {
        internal static BinaryWriter Create(Stream stream)
        {
            // This constructor uses UTF-8 for any strings written and does not leave the stream
            // open, so disposing the writer closes the stream.
            return new BinaryWriter(stream);
        }
    }
    internal sealed class BytesToText
    {
        /// <summary>
        /// With ASCII, every byte above 0x7F decodes to '?'; Decode behaves the same as GetString.
        /// </summary>
        internal static string GetString(System.Text.Encoding encoding, byte[] data)
        {
            return encoding.GetString(data);
        }
        internal static string Decode(System.Text.Encoding encoding, byte[] data)
        {
            return encoding.GetString(data);
        }
    }
    internal sealed class ByteListCount
    {
        internal static int Get(IReadOnlyList<byte> list)
        {
            return list.Count;
        }
    }
    internal sealed class BinaryReaderFactory
    {
        /// <summary>
        /// When leaveOpen is true, disposing the reader leaves the stream open so other code can
        /// keep using it; when it is false, disposing the reader closes the stream too.
        /// </summary>
        internal static BinaryReader Create(Stream stream, System.Text.Encoding encoding, bool leaveOpen)
        {
            return new BinaryReader(stream, encoding, leaveOpen);
        }
    }
    internal sealed class FileStreamFactory
    {
        internal static FileStream Create(string path, FileMode mode)
        {
            // This constructor opens with read and write access, or write-only access for
            // FileMode.Append, and lets other processes read the file while it stays open.
            return new FileStream(path, mode);
        }
    }
    internal sealed class DirectoryCreator
    {
        internal static DirectoryInfo Create(string path)
        {
            // Creates every missing folder along the path and does nothing if the folder already
            // exists; it returns a DirectoryInfo in both cases.
            return Directory.CreateDirectory(path);
        }
    }
    internal sealed class KeyMaterialConverter
    {
        internal static CellKeySource ToCellKeySource(KeyMaterial key)
        {
            // Builds a new CellKeySource from the key's Number; CellKeyExtractor.Extract reads the
            // Key back from such a source.
            return new CellKeySource(key.Number);
        }
    }
    internal sealed class KeyStringConverter
    {
        internal static string Convert(ulong key)
        {
            return new KeyMaterial(key).Text;
        }
    }
    internal sealed class TextLength
    {
        internal static int Get(string text)
        {
            // Counts UTF-16 code units, not visible characters, so "abc" gives 3, and a character
            // outside the Basic Multilingual Plane adds 2.
            return text.Length;
        }
    }
    internal sealed class StreamPosition
    {
        internal static long Get(Stream stream)
        {
            // Reading Position on a stream that cannot seek throws NotSupportedException.
            return stream.Position;
        }
    }
    internal sealed class AsciiEncodingSource
    {
        /// <summary>
        /// Encoding.ASCII is one shared instance, so this method, GetEncoding and both AsciiCharset
        /// methods all return the same object.
        /// </summary>
        internal static System.Text.Encoding Get()
        {
            return System.Text.Encoding.ASCII;
        }
        internal static System.Text.Encoding GetEncoding()
        {
            return System.Text.Encoding.ASCII;
        }
    }
    internal sealed class AsciiCharset
    {
        internal static System.Text.Encoding Get()
        {
            return System.Text.Encoding.ASCII;
        }
        internal static System.Text.Encoding GetEncoding()
        {
            return System.Text.Encoding.ASCII;
        }
    }
    internal sealed class MemoryStreamOver
    {
        /// <summary>
        /// The stream uses the given array directly instead of copying it, so writes through the
        /// stream change that array; its capacity is fixed, and writing past the end throws
        /// NotSupportedException.
        /// </summary>
        internal static MemoryStream Create(byte[] data)
        {
            return new MemoryStream(data);
        }
    }
    internal sealed class TextFormatter
    {
        internal static string Format(string format, object value)
        {
            // No format provider is given, so the current culture applies; string.Format("{0}",
            // 3.5) gives "3,5" under a culture that uses a comma for decimals.
            return string.Format(format, value);
        }
    }
    internal sealed class BinaryReaderBytes
    {
        internal static byte[] Read(BinaryReader reader, int count)
        {
            // Returns fewer bytes than count when the stream ends early, and an empty array at the
            // end, so callers must check the length; a negative count throws
            // ArgumentOutOfRangeException.
            return reader.ReadBytes(count);
        }
    }
    internal sealed class BitWriterStream
    {
        /// <summary>
        /// Returns the BitWriter's BaseStream; BitWriterStreamSetter assigns the same property.
        /// </summary>
        internal static Stream Get(BitWriter writer)
        {
            return writer.BaseStream;
        }
    }
    internal sealed class DefaultEncodingSource
    {
        /// <summary>
        /// Encoding.Default is UTF-8 on .NET Core and later, but the system ANSI code page on .NET
        /// Framework, so text written with it may not match text read through the ASCII helpers.
        /// </summary>
        internal static System.Text.Encoding Get()
        {
            return System.Text.Encoding.Default;
        }
    }
    internal sealed class TextChar
    {
        /// <summary>
        /// Returns one UTF-16 code unit, which may be half of a surrogate pair; an index outside 0
        /// to Length - 1 throws IndexOutOfRangeException.
        /// </summary>
        internal static char At(string text, int index)
        {
            return text[index];
        }
    }
    internal sealed class IntBytes
    {
        /// <summary>
        /// Four bytes in machine byte order; on a little-endian machine -1 gives {255, 255, 255,
        /// 255} and 256 gives {0, 1, 0, 0}.
        /// </summary>
        internal static byte[] Get(int value)
        {
            return BitConverter.GetBytes(value);
        }
    }
    internal sealed class ContentFileName
    {
        internal static string Get(ContentFile file)
        {
            return file.Name;
        }
    }
    internal sealed class LongAbsolute
    {
        /// <summary>
        /// Math.Abs(long.MinValue) throws OverflowException; any other value returns its magnitude.
        /// </summary>
        internal static long Abs(long value)
        {
            return Math.Abs(value);
        }
    }
}

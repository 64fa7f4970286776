using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.IO;
using Ionic.Zlib;
using System.Collections;
namespace Archive
{
    internal sealed class InstanceHolder01
    {
        /// <summary>
        /// Created once, when the type is first touched, and shared by every caller for the life of
        /// the process.
        /// </summary>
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
        /// Default and Instance are two separate objects created at type initialization, so they
        /// never compare equal by reference; code that checks identity must pick one of the two
        /// consistently.
        /// </summary>
        protected internal static readonly InstanceHolder04 Default = new InstanceHolder04();
    }
    internal sealed class InstanceHolder05
    {
        /// <summary>
        /// protected internal on a sealed class leaves this reachable from anywhere in the
        /// assembly, the same as internal.
        /// </summary>
        protected internal static readonly InstanceHolder05 Default = new InstanceHolder05();
    }
    internal sealed class InstanceHolder06
    {
        internal static readonly InstanceHolder06 Instance = new InstanceHolder06();
    }
    internal sealed class InstanceHolder07
    {
        internal static IFormatProvider Invoke()
        {
            return System.Globalization.CultureInfo.InvariantCulture;
        }
        internal static readonly InstanceHolder07 Instance = new InstanceHolder07();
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
    internal sealed class InstanceHolder14
    {
        internal static Exception Invoke(string message)
        {
            return new InvalidOperationException(message);
        }
        internal static readonly InstanceHolder14 Instance = new InstanceHolder14();
    }
    /// <summary>
    /// The members start at 1, so default(Level) and an uninitialised field hold 0, which matches
    /// no named member; casts from stored ints should be checked with Enum.IsDefined before use.
    /// </summary>
    public enum Level : int
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
    /// <summary>
    /// Maximum is 255 rather than 4, so code must not treat these values as a dense range or index
    /// an array by them; 255 still fits in a byte if the value is stored in one.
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
        /// Null until some code assigns it; being static, one list is shared by all callers and
        /// threads.
        /// </summary>
        internal static List<bool> Flags;
    }
    internal sealed class InstanceHolder17
    {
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
    internal sealed class InstanceHolder27
    {
        internal static byte[] Invoke(RawBlock block)
        {
            return block.Data;
        }
        internal static readonly InstanceHolder27 Instance = new InstanceHolder27();
        /// <summary>
        /// As with the other holders that carry both fields, Instance and Default are distinct
        /// objects and are not interchangeable where identity matters.
        /// </summary>
        protected internal static readonly InstanceHolder27 Default = new InstanceHolder27();
    }
    internal sealed class InstanceHolder28
    {
        internal static void Call(Stream stream, byte value)
        {
            stream.WriteByte(value);
        }
        protected internal static readonly InstanceHolder28 Default = new InstanceHolder28();
    }
    internal sealed class InstanceHolder29
    {
        internal static readonly InstanceHolder29 Instance = new InstanceHolder29();
    }
    internal sealed class InstanceHolder30
    {
        internal static void Invoke(BitWriter writer, int value)
        {
            writer.WastedBits = value;
        }
        internal static readonly InstanceHolder30 Instance = new InstanceHolder30();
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
    internal sealed class InstanceHolder42
    {
        internal static void Call(CellFile.CellWriter writer, string value)
        {
            writer.CellFileName = value;
        }
        internal static readonly InstanceHolder42 Instance = new InstanceHolder42();
    }
    internal sealed class InstanceHolder43
    {
        protected internal static readonly InstanceHolder43 Default = new InstanceHolder43();
    }
    internal sealed class InstanceHolder44
    {
        internal static string Invoke(TextBlock block)
        {
            return block.Text;
        }
        protected internal static readonly InstanceHolder44 Default = new InstanceHolder44();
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
    internal sealed class InstanceHolder48
    {
        internal static byte Call(IReadOnlyList<byte> list, int index)
        {
            return list[index];
        }
        protected internal static readonly InstanceHolder48 Default = new InstanceHolder48();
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
        internal static byte[] Invoke(MemoryStream stream)
        {
            return stream.ToArray();
        }
        protected internal static readonly InstanceHolder51 Default = new InstanceHolder51();
    }
    internal sealed class InstanceHolder52
    {
        internal static string Call(string first, string second)
        {
            return Path.Combine(first, second);
        }
        internal static readonly InstanceHolder52 Instance = new InstanceHolder52();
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
    internal sealed class InstanceHolder56
    {
        internal static string Invoke(string path)
        {
            return Path.GetDirectoryName(path);
        }
        internal static readonly InstanceHolder56 Instance = new InstanceHolder56();
    }
    internal sealed class InstanceHolder57
    {
        internal static string Invoke(string text)
        {
            return text.Trim();
        }
        protected internal static readonly InstanceHolder57 Default = new InstanceHolder57();
    }
    internal sealed class InstanceHolder58
    {
        internal static byte[] Invoke(uint value)
        {
            return BitConverter.GetBytes(value);
        }
        internal static readonly InstanceHolder58 Instance = new InstanceHolder58();
    }
    internal sealed class InstanceHolder59
    {
        protected internal static readonly InstanceHolder59 Default = new InstanceHolder59();
    }
    internal sealed class InstanceHolder60
    {
        internal static readonly InstanceHolder60 Instance = new InstanceHolder60();
    }
    internal sealed class InstanceHolder61
    {
        internal static System.Reflection.Assembly Invoke()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
        internal static readonly InstanceHolder61 Instance = new InstanceHolder61();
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
    /// Values start at 1, so a zero-valued Mode, such as a default field, is none of Read, Write or
    /// Append.
    /// </summary>
    public enum Mode : int
    {
        Read = 1,
        Write = 2,
        Append = 3
    }
    internal sealed class InstanceHolder70
    {
        internal static PriorityLevel Invoke(CompressedBlock block)
        {
            return block.Priority;
        }
        internal static readonly InstanceHolder70 Instance = new InstanceHolder70();
        /// <summary>
        /// Instance and Default here are two different objects built at type initialization.
        /// </summary>
        protected internal static readonly InstanceHolder70 Default = new InstanceHolder70();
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
        /// <summary>
        /// Default is declared before Instance, so it is created first; neither initializer reads
        /// the other, so swapping them changes nothing visible.
        /// </summary>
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
    /// Shared text decoding state. Lookup is a public mutable static field, null until assigned,
    /// and every caller sees the same tree.
    /// </summary>
    public static class TextTables
    {
        private static char[] characters;
        private static int[] frequencies;
        /// <summary>
        /// Replacing this tree while text is being decoded changes the mapping for every caller at
        /// once, because the field is static.
        /// </summary>
        public static HuffmanTree<char> Lookup;
    }
    internal sealed class InstanceHolder77
    {
        protected internal static readonly InstanceHolder77 Default = new InstanceHolder77();
    }
    internal sealed class InstanceHolder78
    {
        internal static void Call(BinaryWriter writer, byte[] data)
        {
            writer.Write(data);
        }
        internal static void Invoke(BinaryWriter writer, byte[] data)
        {
            writer.Write(data);
        }
        protected internal static readonly InstanceHolder78 Default = new InstanceHolder78();
    }
    internal sealed class InstanceHolder79
    {
        protected internal static readonly InstanceHolder79 Default = new InstanceHolder79();
    }
    internal sealed class InstanceHolder80
    {
        internal static int Invoke(BitWriter writer)
        {
            return writer.WastedBits;
        }
        internal static readonly InstanceHolder80 Instance = new InstanceHolder80();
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
    internal sealed class InstanceHolder89
    {
        internal static void Call(CellFile.CellWriter writer, string value)
        {
            writer.Directory = value;
        }
        internal static readonly InstanceHolder89 Instance = new InstanceHolder89();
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
    internal sealed class InstanceHolder95
    {
        internal static double Invoke(double x, double y)
        {
            return Math.Pow(x, y);
        }
        internal static readonly InstanceHolder95 Instance = new InstanceHolder95();
    }
    internal sealed class InstanceHolder96
    {
        protected internal static readonly InstanceHolder96 Default = new InstanceHolder96();
    }
    internal sealed class InstanceHolder97
    {
        internal static readonly InstanceHolder97 Instance = new InstanceHolder97();
    }
    internal sealed class InstanceHolder98
    {
        internal static bool Invoke(ValueReader reader)
        {
            return reader.EndOfStream;
        }
        protected internal static readonly InstanceHolder98 Default = new InstanceHolder98();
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
        /// <summary>
        /// Instance and Default are separate objects; they are not aliases.
        /// </summary>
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
        /// <summary>
        /// Instance and Default are separate objects; they are not aliases.
        /// </summary>
        protected internal static readonly InstanceHolder108 Default = new InstanceHolder108();
    }
    /// <summary>
    /// On is 1 and Off is 2, so default(Toggle) is 0, which is neither state; code must not read an
    /// unset Toggle as Off.
    /// </summary>
    public enum Toggle : int
    {
        On = 1,
        Off = 2
    }
    internal sealed class InstanceHolder109
    {
        internal static int Invoke(int value)
        {
            return Math.Abs(value);
        }
        internal static readonly InstanceHolder109 Instance = new InstanceHolder109();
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
    internal sealed class InstanceHolder119
    {
        internal static System.IO.Compression.DeflateStream Call(Stream stream, System.IO.Compression.CompressionMode mode)
        {
            return new System.IO.Compression.DeflateStream(stream, mode);
        }
        internal static readonly InstanceHolder119 Instance = new InstanceHolder119();
    }
    internal sealed class InstanceHolder120
    {
        protected internal static readonly InstanceHolder120 Default = new InstanceHolder120();
    }
    internal sealed class InstanceHolder121
    {
        internal static string Invoke(ref int value, string format, IFormatProvider provider)
        {
            return value.ToString(format, provider);
        }
        internal static readonly InstanceHolder121 Instance = new InstanceHolder121();
    }
    internal sealed class InstanceHolder122
    {
        internal static readonly InstanceHolder122 Instance = new InstanceHolder122();
    }
    internal sealed class ReaderHolder2
    {
        /// <summary>
        /// One reader shared process-wide, null until assigned; its stream position moves for every
        /// caller that reads through it.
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
        /// Null until assigned; a single static BitArray shared by every caller.
        /// </summary>
        internal static BitArray Bits;
    }
    internal sealed class InstanceHolder126
    {
        internal static readonly InstanceHolder126 Instance = new InstanceHolder126();
    }
    internal sealed class InstanceHolder127
    {
        internal static bool Call(BitArray array, int index)
        {
            return array.Get(index);
        }
        protected internal static readonly InstanceHolder127 Default = new InstanceHolder127();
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
        /// Null until assigned; one static array shared by all callers, so contents written by one
        /// caller are visible to the next.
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
    internal sealed class ArcHolder
    {
        internal static byte[] Call(System.Text.Encoding encoding, string text)
        {
            return encoding.GetBytes(text);
        }
    }
    internal sealed class BudgetHolder
    {
        internal static Stream Invoke(BinaryWriter writer)
        {
            return writer.BaseStream;
        }
    }
    internal sealed class ByteDump
    {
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
        internal static int Invoke(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }
    }
    internal sealed class DispatcherHolder
    {
        internal static void Invoke(BitWriter writer, Stream stream)
        {
            writer.BaseStream = stream;
        }
    }
    internal sealed class FlagHolder
    {
        internal static void Invoke(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }
        internal static void Call(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }
    }
    internal sealed class FormatterHolder
    {
        internal static int Invoke(string text, IFormatProvider provider)
        {
            return int.Parse(text, provider);
        }
    }
    internal sealed class GridHolder
    {
        internal static Stream Call(BinaryReader reader)
        {
            return reader.BaseStream;
        }
    }
    internal sealed class IconHolder
    {
        internal static void Invoke(object value)
        {
            GC.SuppressFinalize(value);
        }
    }
    internal sealed class InstanceHolder012
    {
        internal static bool Invoke(string first, string second)
        {
            return first == second;
        }
    }
    internal sealed class InstanceHolder092
    {
        internal static BinaryWriter Call(Stream stream)
        {
            return new BinaryWriter(stream);
        }
    }
    internal sealed class InstanceHolder1110
    {
        internal static string Invoke(System.Text.Encoding encoding, byte[] data)
        {
            return encoding.GetString(data);
        }
        internal static string Call(System.Text.Encoding encoding, byte[] data)
        {
            return encoding.GetString(data);
        }
    }
    internal sealed class InstanceHolder172
    {
        internal static int Call(IReadOnlyList<byte> list)
        {
            return list.Count;
        }
    }
    internal sealed class InstanceHolder182
    {
        internal static BinaryReader Call(Stream stream, System.Text.Encoding encoding, bool leaveOpen)
        {
            return new BinaryReader(stream, encoding, leaveOpen);
        }
    }
    internal sealed class InstanceHolder302
    {
        internal static FileStream Call(string path, FileMode mode)
        {
            return new FileStream(path, mode);
        }
    }
    internal sealed class InstanceHolder352
    {
        internal static DirectoryInfo Call(string path)
        {
            return Directory.CreateDirectory(path);
        }
    }
    internal sealed class KeyMaterialConverter
    {
        internal static CellKeySource ToCellKeySource(KeyMaterial key)
        {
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
    internal sealed class LabelHolder
    {
        internal static int Call(string text)
        {
            return text.Length;
        }
    }
    internal sealed class LayoutHolder
    {
        internal static long Call(Stream stream)
        {
            return stream.Position;
        }
    }
    internal sealed class ListHolder
    {
        internal static System.Text.Encoding Invoke()
        {
            return System.Text.Encoding.ASCII;
        }
        internal static System.Text.Encoding Call()
        {
            return System.Text.Encoding.ASCII;
        }
    }
    internal sealed class MatrixHolder
    {
        internal static System.Text.Encoding Invoke()
        {
            return System.Text.Encoding.ASCII;
        }
        internal static System.Text.Encoding Call()
        {
            return System.Text.Encoding.ASCII;
        }
    }
    internal sealed class MenuHolder
    {
        internal static MemoryStream Call(byte[] data)
        {
            return new MemoryStream(data);
        }
    }
    internal sealed class PoolHolder
    {
        internal static string Invoke(string format, object value)
        {
            return string.Format(format, value);
        }
    }
    internal sealed class ProxyHolder
    {
        internal static byte[] Call(BinaryReader reader, int count)
        {
            return reader.ReadBytes(count);
        }
    }
    internal sealed class QueueHolder
    {
        internal static Stream Invoke(BitWriter writer)
        {
            return writer.BaseStream;
        }
    }
    internal sealed class ReaderHolder
    {
        internal static System.Text.Encoding Create()
        {
            return System.Text.Encoding.Default;
        }
    }
    internal sealed class SignalHolder
    {
        internal static char Call(string text, int index)
        {
            return text[index];
        }
    }
    internal sealed class TileHolder
    {
        internal static byte[] Invoke(int value)
        {
            return BitConverter.GetBytes(value);
        }
    }
    internal sealed class TitleHolder
    {
        internal static string Invoke(ContentFile file)
        {
            return file.Name;
        }
    }
    internal sealed class VectorHolder
    {
        internal static long Invoke(long value)
        {
            return Math.Abs(value);
        }
    }
}

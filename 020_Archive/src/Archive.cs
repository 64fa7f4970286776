namespace Archive {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    internal sealed class ObjectArrayFactory
    {
        /// <summary>
        /// A negative length throws OverflowException, and zero gives an empty array. Every element
        /// starts as null.
        /// </summary>
        internal static object[] Create(int length)
        {
            return new object[length];
        }
    }

    internal sealed class PriorityLevelArrayFactory
    {
        /// <summary>
        /// Elements start as 0, which is PriorityLevel.Unset. A fresh array therefore means "no
        /// priority chosen" for every slot.
        /// </summary>
        internal static PriorityLevel[] Create(int length)
        {
            return new PriorityLevel[length];
        }
    }

    internal sealed class ByteArrayCast
    {
        internal static byte[] AsBytes(object value)
        {
            // A direct cast, so any non-null value that is not a byte[] throws
            // InvalidCastException, while null passes through as null. Callers that may hold
            // another type must check first.
            return (byte[])value;
        }
    }

    internal sealed class CharArrayFactory
    {
        /// <summary>
        /// Elements start as '\0'. A negative length throws OverflowException.
        /// </summary>
        internal static char[] Create(int length)
        {
            return new char[length];
        }
    }

    internal sealed class MemoryStreamCast
    {
        internal static MemoryStream AsMemoryStream(object value)
        {
            // Uses "as", so a null argument or any object that is not a MemoryStream yields null
            // rather than throwing. Callers must test the result before use.
            return value as MemoryStream;
        }
    }

    internal sealed class ChannelKindArrayFactory
    {
        /// <summary>
        /// Elements start as 0, which is neither Input nor Output. Each slot must be assigned
        /// before it is read as a channel kind.
        /// </summary>
        internal static ChannelKind[] Create(int length)
        {
            return new ChannelKind[length];
        }
    }

    internal sealed class ByteArrayFactory
    {
        /// <summary>
        /// A negative length throws OverflowException. All bytes start at 0.
        /// </summary>
        internal static byte[] Create(int length)
        {
            return new byte[length];
        }
    }

    internal sealed class UIntListArrayLength
    {
        /// <summary>
        /// Throws NullReferenceException on a null array. Array.Length is never negative, so the
        /// cast to nuint cannot wrap. For example, an array of 3 lists gives 3.
        /// </summary>
        internal static nuint GetLength(List<uint>[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class IntArrayLength
    {
        /// <summary>
        /// Throws NullReferenceException on a null array. The int-to-nuint cast is exact because
        /// Length is at least 0.
        /// </summary>
        internal static nuint GetLength(int[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class StringArrayFactory
    {
        /// <summary>
        /// Elements start as null, not as empty strings.
        /// </summary>
        internal static string[] Create(int length)
        {
            return new string[length];
        }
    }

    internal sealed class UIntArrayFactory
    {
        /// <summary>
        /// Elements start at 0. A negative length throws OverflowException.
        /// </summary>
        internal static uint[] Create(int length)
        {
            return new uint[length];
        }
    }

    internal sealed class NativeIntArrayFactory
    {
        /// <summary>
        /// The element size follows the process bitness: 4 bytes in a 32-bit process and 8 in a
        /// 64-bit one. Elements start at 0.
        /// </summary>
        internal static nint[] Create(int length)
        {
            return new nint[length];
        }
    }

    internal sealed class DelegateTypeHandleProvider
    {
        internal static RuntimeTypeHandle GetMulticastHandle()
        {
            // This is the handle of MulticastDelegate itself, which every C# delegate type derives
            // from. It is a constant for the process.
            return typeof(MulticastDelegate).TypeHandle;
        }
    }

    internal sealed class ChannelKindArrayLength
    {
        /// <summary>
        /// Counts slots, including any still holding the unnamed value 0.
        /// </summary>
        internal static nuint GetLength(ChannelKind[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class UIntListArrayFactory
    {
        /// <summary>
        /// Only the outer array is created. Every slot holds null until a List&lt;uint&gt; is
        /// assigned to it.
        /// </summary>
        internal static List<uint>[] Create(int length)
        {
            return new List<uint>[length];
        }
    }

    internal sealed class ByteArrayLength
    {
        /// <summary>
        /// A null array throws, and an empty one gives 0.
        /// </summary>
        internal static nuint GetLength(byte[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class BoolArrayLength
    {
        /// <summary>
        /// A null array throws, and an empty one gives 0.
        /// </summary>
        internal static nuint GetLength(bool[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class FieldInfoArrayLength
    {
        /// <summary>
        /// A null array throws, and an empty one gives 0.
        /// </summary>
        internal static nuint GetLength(FieldInfo[] array)
        {
            return (nuint)array.Length;
        }
    }

    internal sealed class SharedInstanceHolder01
    {
        protected internal static readonly SharedInstanceHolder01 Default2;
    }

    internal sealed class DefaultInstanceHolder01
    {
        internal static readonly DefaultInstanceHolder01 Instance;
    }

    internal sealed class DefaultInstanceHolder02
    {
        internal static readonly DefaultInstanceHolder02 Instance;
    }

    internal sealed class SharedInstanceHolder02
    {
        protected internal static readonly SharedInstanceHolder02 Default2;
    }

    internal sealed class DefaultInstanceHolder03
    {
        internal static readonly DefaultInstanceHolder03 Instance;
    }

    internal sealed class DefaultInstanceHolder04
    {
        internal static readonly DefaultInstanceHolder04 Instance;
    }

    internal sealed class SharedInstanceHolder03
    {
        protected internal static readonly SharedInstanceHolder03 Default2;
    }

    internal sealed class DefaultInstanceHolder05
    {
        internal static readonly DefaultInstanceHolder05 Instance;
    }

    /// <summary>
    /// Stored in one byte. The values leave gaps (10, 20, then 100 to 130 in steps of 10), so
    /// ordering comparisons work but arithmetic between tiers does not land on members.
    /// default(SizeTier) is 0, which has no name.
    /// </summary>
    public enum SizeTier : byte
    {
        Small = 10,

        Medium = 20,

        Large = 100,

        XLarge = 110,

        XXLarge = 120,

        Huge = 130,
    }

    /// <summary>
    /// Numbered from 1, so default(Phase), 0, is not a valid phase. Phases compare in order from
    /// First to Fourth.
    /// </summary>
    public enum Phase
    {
        First = 1,

        Second = 2,

        Third = 3,

        Fourth = 4,
    }

    internal sealed class DefaultInstanceHolder06
    {
        internal static readonly DefaultInstanceHolder06 Instance;
    }

    internal sealed class SharedInstanceHolder04
    {
        /// <summary>
        /// This class declares two separate static fields of its own type. Each is read
        /// independently, so a value set through one is not seen through the other.
        /// </summary>
        internal static readonly SharedInstanceHolder04 Instance;

        protected internal static readonly SharedInstanceHolder04 SharedInstance;
    }

    internal sealed class DefaultInstanceHolder07
    {
        internal static readonly DefaultInstanceHolder07 Instance;
    }

    internal sealed class DefaultInstanceHolder08
    {
        internal static readonly DefaultInstanceHolder08 Instance;
    }

    internal sealed class DefaultInstanceHolder09
    {
        internal static readonly DefaultInstanceHolder09 Instance;
    }

    internal sealed class DefaultInstanceHolder10
    {
        internal static readonly DefaultInstanceHolder10 Instance;
    }

    internal sealed class SharedInstanceHolder05
    {
        protected internal static readonly SharedInstanceHolder05 Default2;
    }

    internal sealed class SharedInstanceHolder06
    {
        protected internal static readonly SharedInstanceHolder06 Default2;
    }

    internal sealed class SharedInstanceHolder07
    {
        protected internal static readonly SharedInstanceHolder07 Default2;
    }

    internal sealed class DefaultInstanceHolder11
    {
        internal static readonly DefaultInstanceHolder11 Instance;
    }

    internal sealed class DefaultInstanceHolder12
    {
        internal static readonly DefaultInstanceHolder12 Instance;
    }

    internal sealed class DefaultInstanceHolder13
    {
        internal static readonly DefaultInstanceHolder13 Instance;
    }

    internal sealed class EmbeddedLibraryBytes
    {
        internal static byte[] Read()
        {
            using (var stream = typeof(EmbeddedLibraryBytes).Assembly.GetManifestResourceStream(TextResolver.GetString(1850)))
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
        internal static readonly EmbeddedLibraryBytes Instance;
    }

    internal sealed class SharedInstanceHolder08
    {
        protected internal static readonly SharedInstanceHolder08 Default2;
    }

    internal sealed class DefaultInstanceHolder15
    {
        internal static readonly DefaultInstanceHolder15 Instance;
    }

    internal sealed class SharedInstanceHolder09
    {
        protected internal static readonly SharedInstanceHolder09 Default2;
    }

    internal sealed class SharedInstanceHolder10
    {
        protected internal static readonly SharedInstanceHolder10 Default2;
    }

    internal sealed class DefaultInstanceHolder16
    {
        internal static readonly DefaultInstanceHolder16 Instance;
    }

    internal sealed class SharedInstanceHolder11
    {
        protected internal static readonly SharedInstanceHolder11 Default2;
    }

    internal sealed class SharedWriterHolder
    {
        /// <summary>
        /// This field is neither readonly nor per-instance, so one writer is shared by every caller
        /// in the AppDomain, and assigning it replaces the writer for all of them. Nothing here
        /// serializes access.
        /// </summary>
        internal static BinaryWriter Writer;
    }

    internal sealed class DefaultInstanceHolder17
    {
        internal static readonly DefaultInstanceHolder17 Instance;
    }

    internal sealed class Logarithm
    {
        internal static double Log(double value, double newBase)
        {
            return Math.Log(value, newBase);
        }
        internal static readonly Logarithm Instance;
    }

    internal sealed class DefaultInstanceHolder19
    {
        internal static readonly DefaultInstanceHolder19 Instance;
    }

    internal sealed class DefaultInstanceHolder20
    {
        internal static readonly DefaultInstanceHolder20 Instance;
    }

    internal sealed class SharedInstanceHolder12
    {
        protected internal static readonly SharedInstanceHolder12 Default2;
    }

    internal sealed class SharedInstanceHolder13
    {
        protected internal static readonly SharedInstanceHolder13 Default2;
    }

    internal sealed class DefaultInstanceHolder21
    {
        internal static readonly DefaultInstanceHolder21 Instance;
    }

    internal sealed class DefaultInstanceHolder22
    {
        internal static readonly DefaultInstanceHolder22 Instance;
    }

    internal sealed class SharedInstanceHolder14
    {
        protected internal static readonly SharedInstanceHolder14 Default2;
    }

    internal sealed class DefaultInstanceHolder23
    {
        internal static readonly DefaultInstanceHolder23 Instance;
    }

    internal sealed class DefaultInstanceHolder24
    {
        internal static readonly DefaultInstanceHolder24 Instance;
    }

    internal sealed class DefaultInstanceHolder25
    {
        internal static readonly DefaultInstanceHolder25 Instance;
    }

    internal sealed class DefaultInstanceHolder26
    {
        internal static readonly DefaultInstanceHolder26 Instance;
    }

    internal sealed class DefaultInstanceHolder27
    {
        internal static readonly DefaultInstanceHolder27 Instance;
    }

    internal sealed class SharedInstanceHolder15
    {
        protected internal static readonly SharedInstanceHolder15 Default2;
    }

    internal sealed class SharedInstanceHolder16
    {
        protected internal static readonly SharedInstanceHolder16 Default2;
    }

    internal sealed class BitArrayCount
    {
        internal static int Get(System.Collections.BitArray array)
        {
            return array.Count;
        }
        internal static int Of(System.Collections.BitArray array)
        {
            return array.Count;
        }
        protected internal static readonly BitArrayCount Default2;
    }

    /// <summary>
    /// Backed by a byte, starting at 1. The default value 0 has no name, which lets an unassigned
    /// slot be told apart from a real direction.
    /// </summary>
    internal enum ChannelKind : byte
    {
        Input = 1,

        Output = 2,
    }

    internal sealed class SharedInstanceHolder18
    {
        protected internal static readonly SharedInstanceHolder18 Default2;
    }

    internal sealed class ConsoleLine
    {
        internal static void Write(string format, object arg0, object arg1, object arg2)
        {
            Console.WriteLine(format, arg0, arg1, arg2);
        }
        internal static readonly ConsoleLine Instance;
    }

    internal sealed class StreamLength
    {
        internal static long Get(MemoryStream stream)
        {
            return stream.Length;
        }
        protected internal static readonly StreamLength Default2;
    }

    internal sealed class DefaultInstanceHolder29
    {
        internal static readonly DefaultInstanceHolder29 Instance;
    }

    internal sealed class SharedInstanceHolder20
    {
        protected internal static readonly SharedInstanceHolder20 Default2;
    }

    internal sealed class DefaultInstanceHolder30
    {
        internal static readonly DefaultInstanceHolder30 Instance;
    }

    internal sealed class FileTextWriter
    {
        internal static void WriteAllText(string path, string contents, System.Text.Encoding encoding)
        {
            File.WriteAllText(path, contents, encoding);
        }
        internal static readonly FileTextWriter Instance;
    }

    internal sealed class SharedInstanceHolder21
    {
        protected internal static readonly SharedInstanceHolder21 Default2;
    }

    internal sealed class SharedInstanceHolder22
    {
        protected internal static readonly SharedInstanceHolder22 Default2;
    }

    internal sealed class SharedInstanceHolder23
    {
        protected internal static readonly SharedInstanceHolder23 Default2;
    }

    internal sealed class DefaultInstanceHolder32
    {
        internal static readonly DefaultInstanceHolder32 Instance;
    }

    internal sealed class SharedInstanceHolder24
    {
        protected internal static readonly SharedInstanceHolder24 Default2;
    }

    internal sealed class SharedInstanceHolder25
    {
        protected internal static readonly SharedInstanceHolder25 Default2;
    }

    internal sealed class SharedInstanceHolder26
    {
        protected internal static readonly SharedInstanceHolder26 Default2;
    }

    internal sealed class SharedInstanceHolder27
    {
        protected internal static readonly SharedInstanceHolder27 Default2;
    }

    internal sealed class SharedInstanceHolder28
    {
        protected internal static readonly SharedInstanceHolder28 Default2;
    }

    internal sealed class SharedInstanceHolder29
    {
        protected internal static readonly SharedInstanceHolder29 Default2;
    }

    internal sealed class SharedInstanceHolder30
    {
        protected internal static readonly SharedInstanceHolder30 Default2;
    }

    internal sealed class TempFolder
    {
        internal static string Get()
        {
            return Path.GetTempPath();
        }
        internal static readonly TempFolder Instance;
    }

    internal sealed class DefaultInstanceHolder34
    {
        internal static readonly DefaultInstanceHolder34 Instance;
    }

    internal sealed class SharedInstanceHolder31
    {
        protected internal static readonly SharedInstanceHolder31 Default2;
    }

    internal sealed class SharedInstanceHolder32
    {
        protected internal static readonly SharedInstanceHolder32 Default2;
    }

    internal sealed class SharedInstanceHolder33
    {
        protected internal static readonly SharedInstanceHolder33 Default2;
    }

    internal sealed class DefaultInstanceHolder35
    {
        internal static readonly DefaultInstanceHolder35 Instance;
    }

    internal sealed class SharedInstanceHolder34
    {
        protected internal static readonly SharedInstanceHolder34 Default2;
    }

    internal sealed class DefaultInstanceHolder36
    {
        internal static readonly DefaultInstanceHolder36 Instance;
    }

    internal sealed class DefaultInstanceHolder37
    {
        internal static readonly DefaultInstanceHolder37 Instance;
    }

    internal sealed class DefaultInstanceHolder38
    {
        internal static readonly DefaultInstanceHolder38 Instance;
    }

    internal sealed class SharedInstanceHolder35
    {
        protected internal static readonly SharedInstanceHolder35 Default2;
    }

    internal sealed class SharedInstanceHolder36
    {
        protected internal static readonly SharedInstanceHolder36 Default2;
    }

    /// <summary>
    /// Stored in one byte, so Maximum (255) is the largest value the type can hold, and Reserved
    /// (254) sits just below it. Unset is 0, the default of the type, so new fields and arrays read
    /// as Unset. Levels from Low to Critical are ordered, so comparisons like "at least High" hold.
    /// </summary>
    public enum PriorityLevel : byte
    {
        Unset = 0,

        // Other names for Unset: no compression method recorded.
        None = Unset,

        Default = Unset,

        Low = 1,

        Medium = 2,

        High = 3,

        Critical = 4,

        Reserved = 254,

        Maximum = 255,
    }

    /// <summary>
    /// Starts at 1. default(ReleaseChannel), 0, names no channel.
    /// </summary>
    public enum ReleaseChannel
    {
        Primary = 1,

        Fallback = 2,
    }

    internal sealed class DefaultInstanceHolder39
    {
        internal static readonly DefaultInstanceHolder39 Instance;
    }

    internal sealed class StreamBlockWriter
    {
        internal static void Write(Stream stream, byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }
        internal static void WriteBlock(Stream stream, byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }
        protected internal static readonly StreamBlockWriter Default2;
    }

    internal sealed class FileExistence
    {
        internal static bool Exists(string path)
        {
            return File.Exists(path);
        }
        internal static readonly FileExistence Instance;
    }

    internal sealed class IntMinimum
    {
        internal static int Of(int first, int second)
        {
            return Math.Min(first, second);
        }
        internal static readonly IntMinimum Instance;
    }

    internal sealed class DefaultInstanceHolder42
    {
        internal static readonly DefaultInstanceHolder42 Instance;
    }

    internal sealed class SharedInstanceHolder38
    {
        /// <summary>
        /// Two separate static fields, as in SharedInstanceHolder04. They are not aliases of each
        /// other.
        /// </summary>
        protected internal static readonly SharedInstanceHolder38 SharedInstance;

        internal static readonly SharedInstanceHolder38 Instance;
    }

    internal sealed class DefaultInstanceHolder43
    {
        internal static readonly DefaultInstanceHolder43 Instance;
    }

    internal sealed class DefaultInstanceHolder44
    {
        internal static readonly DefaultInstanceHolder44 Instance;
    }

    internal sealed class DefaultInstanceHolder45
    {
        internal static readonly DefaultInstanceHolder45 Instance;
    }

    internal sealed class PathCombiner
    {
        internal static string Combine(string first, string second, string third)
        {
            return Path.Combine(first, second, third);
        }
        internal static readonly PathCombiner Instance;
    }

    internal sealed class DefaultInstanceHolder47
    {
        internal static readonly DefaultInstanceHolder47 Instance;
    }

    internal sealed class DefaultInstanceHolder48
    {
        internal static readonly DefaultInstanceHolder48 Instance;
    }

    internal sealed class SharedInstanceHolder39
    {
        protected internal static readonly SharedInstanceHolder39 Default2;
    }

    internal sealed class SharedInstanceHolder40
    {
        protected internal static readonly SharedInstanceHolder40 Default2;
    }

    internal sealed class SharedInstanceHolder41
    {
        protected internal static readonly SharedInstanceHolder41 Default2;
    }

    internal sealed class SharedInstanceHolder42
    {
        protected internal static readonly SharedInstanceHolder42 Default2;
    }

    internal sealed class SharedInstanceHolder43
    {
        protected internal static readonly SharedInstanceHolder43 Default2;
    }

    internal sealed class SharedInstanceHolder44
    {
        protected internal static readonly SharedInstanceHolder44 Default2;
    }

    internal sealed class SharedInstanceHolder45
    {
        protected internal static readonly SharedInstanceHolder45 Default2;
    }

    internal sealed class DefaultInstanceHolder49
    {
        internal static readonly DefaultInstanceHolder49 Instance;
    }

    internal sealed class DefaultInstanceHolder50
    {
        internal static readonly DefaultInstanceHolder50 Instance;
    }

    internal sealed class SharedInstanceHolder46
    {
        protected internal static readonly SharedInstanceHolder46 Default2;
    }

    internal sealed class DefaultInstanceHolder51
    {
        internal static readonly DefaultInstanceHolder51 Instance;
    }

    internal sealed class StreamFlusher
    {
        internal static void Flush(Stream stream)
        {
            stream.Flush();
        }
        protected internal static readonly StreamFlusher Default2;
    }

    internal sealed class DefaultInstanceHolder52
    {
        internal static readonly DefaultInstanceHolder52 Instance;
    }

    internal sealed class DefaultInstanceHolder53
    {
        internal static readonly DefaultInstanceHolder53 Instance;
    }

    internal sealed class SharedInstanceHolder48
    {
        protected internal static readonly SharedInstanceHolder48 Default2;
    }

    /// <summary>
    /// Starts at 1. default(TransferDirection), 0, names neither direction.
    /// </summary>
    public enum TransferDirection
    {
        Forward = 1,

        Backward = 2,
    }

    internal sealed class DefaultInstanceHolder54
    {
        internal static readonly DefaultInstanceHolder54 Instance;
    }

    internal sealed class DefaultInstanceHolder55
    {
        internal static readonly DefaultInstanceHolder55 Instance;
    }

    internal sealed class DefaultInstanceHolder56
    {
        internal static readonly DefaultInstanceHolder56 Instance;
    }

    internal sealed class LongBytes
    {
        internal static byte[] Get(long value)
        {
            return BitConverter.GetBytes(value);
        }
        internal static readonly LongBytes Instance;
    }

    internal sealed class DefaultInstanceHolder58
    {
        internal static readonly DefaultInstanceHolder58 Instance;
    }

    internal sealed class DefaultInstanceHolder59
    {
        internal static readonly DefaultInstanceHolder59 Instance;
    }

    internal sealed class SharedInstanceHolder49
    {
        protected internal static readonly SharedInstanceHolder49 Default2;
    }

    internal sealed class EmptyMemoryStream
    {
        internal static MemoryStream Create()
        {
            return new MemoryStream();
        }
        internal static readonly EmptyMemoryStream Instance;
    }
}

using System;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Strings kept in a manifest resource of this assembly; each entry is a length prefix followed by
/// UTF-16 bytes. The resource is not part of the source tree, so the first read fails.
/// </summary>
internal sealed class StringTable
{
    internal static readonly byte[] Data;

    static StringTable()
    {
        if (Data == null)
        {
            Data = ResourceData.Read(typeof(StringTable).FullName);
        }
    }

    internal static string Get(int offset)
    {
        int count;
        if ((Data[offset] & 128) == 0)
        {
            count = Data[offset];
            ++offset;
        }
        else if ((Data[offset] & 64) == 0)
        {
            count = (Data[offset] & ~128) << 8;
            count |= Data[offset + 1];
            offset += 2;
        }
        else
        {
            count = (Data[offset] & ~192) << 24;
            count |= Data[offset + 1] << 16;
            count |= Data[offset + 2] << 8;
            count |= Data[offset + 3];
            offset += 4;
        }
        if (count < 1)
        {
            return string.Empty;
        }
        return string.Intern(Encoding.Unicode.GetString(Data, offset, count));
    }

    internal static string c810e86b880f25c0d5190962e6690176b(int offset) => Get(offset);
}

/// <summary>
/// Numbers kept in a manifest resource of this assembly, read at fixed offsets in the platform's
/// byte order. The resource is not part of the source tree, so the first read fails.
/// </summary>
internal sealed partial class Constants
{
    internal static readonly byte[] Data;

    static Constants()
    {
        if (Data == null)
        {
            Data = ResourceData.Read(typeof(Constants).FullName);
        }
    }

    internal static int Get(int offset) => BitConverter.ToInt32(Data, offset);

    internal static int GetInt(int offset) => BitConverter.ToInt32(Data, offset);

    internal static int GetInt32(int offset) => BitConverter.ToInt32(Data, offset);

    internal static long GetInt64(int offset) => BitConverter.ToInt64(Data, offset);

    internal static double GetDouble(int offset) => BitConverter.ToDouble(Data, offset);

    internal static int c3f5809928ed10f94745b79b48f9d45e0(int offset) => Get(offset);
}

/// <summary>
/// Reads a manifest resource of this assembly as it stands.
/// </summary>
internal static class ResourceData
{
    internal static byte[] Read(string name)
    {
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
        using (var copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}

internal sealed partial class Constants
{
    internal const string ZipMediaType = "application/zip";
    internal const string ZipCompressedMediaType = "application/x-zip-compressed";
    internal const string LRWMetadataParamName = "LRW-Metadata";
    internal const string FileNameParamName = "Content-Disposition";
    internal const string FilenameValueStart = "attachment; filename=";
    internal const string ContentTypeHeaderName = "Content-Type";
    internal const int CopyBufferSize = 81920;
}

/*
 * Turns a source stream into transformed bytes on a destination stream, with the method chosen by
 * a PriorityLevel value. TransformRouter.RouteStream picks one of these paths: a plain copy,
 * deflate at one of two resolved levels, the native library path, or a single-entry zip archive.
 * The last two are buffered in memory and passed through SectionParser.ParseSections before being
 * written out. NativeStreamProcessor loads its library when constructed and uses temporary files
 * on both sides of the native call. Neither transform supports Copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Ionic.Zip;
using ZLibNet;
namespace Archive
{
/// <summary>
/// Contains implementations of the compression methods used by S-57 exchange sets.
/// </summary>
public interface IStreamTransform
{
	void Transform(Stream source, Stream destination, byte compressionLevel = (byte)57);
	void Copy(Stream source, Stream destination);
}
public sealed class TransformRouter
{
	/// <summary>
	/// The compression methods supported by S-57 exchange sets.
	/// </summary>
	public static readonly PriorityLevel[] TransformMethods = new[] { PriorityLevel.Unset, PriorityLevel.Low, PriorityLevel.Medium, PriorityLevel.Critical, PriorityLevel.High };
	/// <summary>
	/// Process a stream using a designated compression method.
	/// </summary>
	public static void RouteStream(PriorityLevel method, Stream source, Stream destination)
	{
		// Every handled case returns on its own, so only the default branch can reach the
		// NotSupportedException below.
		switch (method)
		{
			default:
				// An unlisted value returns without writing anything when its byte value equals
				// the resolved constant. Any other value breaks out of the switch and throws.
				if ((byte)method == IntConstantResolver.Get(1360)) return;
				break;
			case PriorityLevel.Low:
				new DeflateTransform().Transform(source, destination, (byte)IntConstantResolver.Get(1364));
				return;
			case PriorityLevel.Critical:
				new DeflateTransform().Transform(source, destination, (byte)IntConstantResolver.Get(1368));
				return;
			case PriorityLevel.Medium:
				// Nothing reaches destination until the native step has finished. One extra byte
				// is appended to its output, and then the whole buffer goes through SectionParser.
				using (MemoryStream compressed = new MemoryStream())
				{
					new NativeStreamProcessor().Transform(source, compressed, (byte)IntConstantResolver.Get(1372));
					compressed.WriteByte((byte)IntConstantResolver.Get(1376));
					byte[] cb = SectionParser.ParseSections(compressed.ToArray()).ToArray();
					destination.Write(cb, 0, cb.Length);
				}
				return;
			case PriorityLevel.High:
				using (MemoryStream encrypted = new MemoryStream())
				{
					using (ZipFile zip = new ZipFile())
					{
						// With a stream argument, DotNetZip reads the entry's content when Save
						// runs, so source must stay open and readable until the next line
						// completes.
						zip.AddEntry(TextResolver.Get(1907), source);
						zip.Save(encrypted);
					}
					byte[] cd = SectionParser.ParseSections(encrypted.ToArray()).ToArray();
					destination.Write(cd, 0, cd.Length);
				}
				return;
			case PriorityLevel.Unset:
				// Copies the bytes unchanged, starting from source's current position.
				source.CopyTo(destination);
				return;
		}
		throw new NotSupportedException(string.Format(TextResolver.Get(1928), method));
	}
}
internal sealed class NativeStreamProcessor : IStreamTransform, IDisposable
{
	/// <summary>
	/// Obtained in the constructor and released only by Dispose.
	/// </summary>
	private NativeLibraryLoader.LoadedLibrary library;

	public NativeStreamProcessor()
	{
		library = NativeLibraryLoader.Load(TextResolver.Get(1850));
	}

	/// <summary>
	/// The lock is static, so it is shared by every instance and native transforms run one at a
	/// time across the process.
	/// </summary>
	private static object SyncRoot = new object();

	public delegate short TransformCallback(ref ChunkBuffer p, int n, ref ChunkBuffer m, ref ChunkBuffer name);

	public delegate int ChunkWriteCallback(ref ChunkBuffer m, uint x);

	public delegate int ChunkReadCallback(ref ChunkBuffer m, uint x);

	public delegate short ChunkFinalizeCallback(ref ChunkBuffer m);

	[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
	private delegate int NativeEntryCallback([In] FileTransformParams zcl, [In] ref NativeConfig opt);

	[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
	private delegate int NativeSetupCallback([In] ref CallbackTable zuf);

	public struct NativeConfig
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string Label;
		[MarshalAs(UnmanagedType.LPStr)]
		public string InputPath;
		[MarshalAs(UnmanagedType.LPStr)]
		public string Comment;
		public int bWriteFile;
		public int Compress;
		public int DecompWait;
		public int Encrypt;
		public int wBufferSize;
		public int wMaxThreads;
		public int wMaxPriority;
		public int wMinPriority;
		public int wCompStyle;
		public int wCompIntervUnit;
		public int Version;
		public int wCompLocalUnit;
		public int wCompRunlen;
		public int wCompPP;
		public int wCompPM0;
		public int wCompPM1;
		public int wCompPH0;
		public int wCompPH1;
		public int wCompPH2;
		public int wCompCH0;
		public int wCompCH1;
		public int wReserved1;
		public int wReserved2;
		public int wReserved3;
		public int wReserved4;
		public int wReserved5;
		public IntPtr pRFContext;
		public IntPtr pWFContext;
		public int wInputBufferSize;
		public IntPtr pInputBuffer;
		public IntPtr pOutputBuffer;
		public int wOutputBufferSize;
		public IntPtr pShellBuffer;
		public int wShellBufferSize;
		public int bWriteZCL;
		public int bWriteRemainingFilename;
		public byte CompressionLevel;
	};

	private struct FileTransformParams
	{
		public int Options;
		[MarshalAs(UnmanagedType.LPStr)]
		public string OutputPath;
		public IntPtr Handle;
		public IntPtr Reserved;
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct ChunkBuffer
	{
		/// <summary>
		/// Marshals as a fixed inline block of 4 * 1024 = 4096 bytes instead of as a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 1024, ArraySubType = UnmanagedType.U1)]
		public byte[] Data;
	}

	public struct CallbackTable
	{
		public ChunkReadCallback ReadHook;
		public ChunkFinalizeCallback FinalizeHook;
		public TransformCallback TransformHook;
		public ChunkWriteCallback WriteHook;
	}

	public void Transform(Stream source, Stream destination, byte compressionLevel = (byte)57)
	{
		lock (SyncRoot)
		{
			NativeSetupCallback setup = library.GetDelegate<NativeSetupCallback>(TextResolver.Get(1875));
			CallbackTable zcl;
			zcl = new CallbackTable();
			// The native setup function fills the callback table through the ref argument.
			int setupResult = setup(ref zcl);
			// The first temp file receives a copy of the input and the second is the path where
			// the native entry function writes its output.
			string filename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string filename2 = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				using (FileStream file = File.Create(filename))
					source.CopyTo(file);
				NativeConfig opt = new NativeConfig();
				opt.InputPath = Path.GetFullPath(filename);
				opt.CompressionLevel = compressionLevel;
				opt.Version = IntConstantResolver.Get(1304);
				NativeEntryCallback entry = library.GetDelegate<NativeEntryCallback>(TextResolver.Get(1888));
				FileTransformParams o;
				o = new FileTransformParams();
				o.Options = IntConstantResolver.Get(1308);
				IntPtr local = IntPtr.Zero;
				try
				{
					// Builds an unmanaged block of IntPtr.Size times a resolved count. It is
					// filled with a repeated byte, and then its first two pointer slots are
					// written from pad, whose entries include an ANSI copy of the input path.
					IntPtr[] pad = new IntPtr[IntConstantResolver.Get(1312)];
					pad[IntConstantResolver.Get(1316)] = Marshal.StringToCoTaskMemAnsi(filename);
					pad[IntConstantResolver.Get(1320)] = IntPtr.Zero;
					IntPtr buffer = Marshal.AllocCoTaskMem(IntPtr.Size * IntConstantResolver.Get(1324));
					Marshal.Copy(Enumerable.Repeat((byte)IntConstantResolver.Get(1328), IntConstantResolver.Get(1332)).ToArray(), IntConstantResolver.Get(1336), buffer, IntConstantResolver.Get(1340));
					Marshal.WriteIntPtr(buffer, pad[IntConstantResolver.Get(1344)]);
					Marshal.WriteIntPtr(IntPtr.Add(buffer, IntPtr.Size), pad[IntConstantResolver.Get(1348)]);
					// The block is assigned only after it is fully built, so the finally below
					// frees memory only when this point was reached.
					local = buffer;
					o.Handle = local;
					o.OutputPath = filename2;
					int i = entry(o, ref opt);
				}
				finally
				{
					if (local != IntPtr.Zero)
					{
						// Frees the string pointer stored in the first slot before freeing the
						// block that holds it.
						Marshal.FreeCoTaskMem(Marshal.ReadIntPtr(local));
						Marshal.FreeCoTaskMem(local);
					}
				}
				// If the native call produced no output file, this throws FileNotFoundException.
				// The outer finally still removes both temp paths.
				using (FileStream file = File.OpenRead(filename2))
					file.CopyTo(destination);
			}
			finally
			{
				// File.Delete does not throw for a missing file, so cleanup also works when the
				// second file was never created.
				File.Delete(filename);
				File.Delete(filename2);
			}
		}
	}

	public void Copy(Stream source, Stream destination)
	{
		throw new NotSupportedException();
	}

	public void Dispose()
	{
		library.Dispose();
	}
}
internal sealed class DeflateTransform : IStreamTransform
{
	public void Transform(Stream source, Stream destination, byte compressionLevel)
	{
		// The DeflateStream wraps destination, and the resolved constant decides whether
		// destination stays open. Disposing it flushes the final compressed block, so the output
		// is complete only after the using statement ends.
		using (DeflateStream compressedStream = new DeflateStream(destination, CompressionMode.Compress, (CompressionLevel)compressionLevel, IntConstantResolver.Get(1356) != 0))
			source.CopyTo(compressedStream);
	}
	public void Copy(Stream source, Stream destination)
	{
		throw new NotSupportedException();
	}
}
}

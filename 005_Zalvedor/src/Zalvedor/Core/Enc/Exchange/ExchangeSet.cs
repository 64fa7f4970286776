/*
 * Represents an ENC exchange set reached through a file provider. The constructor chain looks for
 * the INFO folder and S57ENC.TXT in the directory above the ENC root, and notes whether the root
 * holds the catalog file. Per-cell update sets are built on first use and cached, from the parsed
 * catalog if there is one and otherwise from a directory scan. The class also serves as an
 * IFileProvider rooted at the ENC root, and it resolves media locations against its own serial
 * data or STATUS.LST.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using Support;
using File = System.IO.File;

namespace Zalvedor.Core.Enc.Exchange
{
	public sealed class ExchangeSet : IMediaSource, IMediaInfo, IMediaSetInfo, IFileProvider
	{
		private readonly IFileProvider fileProvider;

		/// <summary>
		/// Wraps the parent directory in a DirectoryFileProvider and addresses the ENC root
		/// relative to it, by default as the ENC_ROOT folder.
		/// </summary>
		public ExchangeSet(string parentDirectory, string relativeEncRootPath = "ENC_ROOT")
			: this( new DirectoryFileProvider(parentDirectory), relativeEncRootPath )
		{
		}

		public ExchangeSet(IFileProvider fileProvider, string encRootSubpath)
			: this(fileProvider, encRootSubpath, GetInfo(fileProvider, encRootSubpath))
		{
		}

		/// <summary>
		/// Serial data comes from S57ENC.TXT in the directory above the ENC root, which CatPath
		/// finds; it is null when that file is absent.
		/// </summary>
		public ExchangeSet(IFileProvider fileProvider, string encRootSubpath, ExchangeSetInfo info)
			: this(fileProvider, encRootSubpath, info, GetSerialEnc(fileProvider, CatPath(encRootSubpath)))
		{
		}

		public ExchangeSet(IFileProvider fileProvider, string encRootSubpath, ExchangeSetInfo info, SerialEnc serialEnc)
		{
			var root = fileProvider.GetFileInfo(encRootSubpath);
			// Slashes are trimmed from both ends so that CombineWithSubPath and GetRootFileInfo
			// can join paths with a single '/'.
			this.SubPath = encRootSubpath.Trim( '/' );
			// Uses the provider-relative subpath when the provider gives no physical path.
			this.EncRoot = root.PhysicalPath ?? SubPath;
			this.fileProvider = fileProvider;
			this.Serial = serialEnc;
			this.Info = info;
			// Only checks whether the catalog exists; GetCatalog parses it later.
			var catalog = GetRootFileInfo( Catalog031.FILE );
			if (catalog.Exists)
			{
				this.catalog = catalog;
			}
		}

		private IFileProvider FileProvider => fileProvider;
		public string    SubPath   { get; }
		public string    EncRoot   { get; }
		public SerialEnc Serial    { get; }
		public ExchangeSetInfo Info { get; }

		public MediaType MediaType => Serial?.MediaType ?? MediaType.Unknown;

		public IEnumerable<CellUpdateSet> GetUpdateSets()
		{
			return updateSets.Values;
		}

		/// <summary>
		/// Built on first access and then kept, so later changes on disk are not reflected.
		/// </summary>
		private IReadOnlyDictionary<string, CellUpdateSet> updateSets => _updateSets ?? ( _updateSets = GetUpdateSets0() );

		private IReadOnlyDictionary<string, CellUpdateSet> _updateSets;

		public bool TryGetUpdates(string cellName, out CellUpdateSet updates)
		{
			return updateSets.TryGetValue(cellName, out updates);
		}

		private IReadOnlyDictionary<string, CellUpdateSet> GetUpdateSets0()
		{
			var onDisk = GetUpdates();

			// Keys are cell names compared ordinally, so lookups are case-sensitive; ToDictionary
			// throws if two entries share a cell name.
			return onDisk.ToDictionary(c => c.CellName, StringComparer.Ordinal);
		}

		private CellsOnDisk GetUpdates()
		{
			return HasCatalog ? CellsOnDisk.FromCatalog( this, GetCatalog() ) : CellsOnDisk.ScanDirectory( this );
		}

		
		private IFileInfo catalog;
		public bool HasCatalog => catalog != null;

		private Catalog031 _catalog;



		public Catalog031 GetCatalog()
		{
			if (HasCatalog)
			{
			// Opens and parses the catalog stream only on the first call; later calls return the
			// cached Catalog031.
			return _catalog ?? (_catalog = Catalog031.Read( catalog.CreateReadStream() ));
			}

			return null;
		}

		public string DataServerId => Serial?.DataServerId;

		public string Week => Serial?.Week;

		public string FriendlyName => null;


		public DateTime? PublicationDate => Serial?.PublicationDate;

		public VolumeId Volume => Serial?.ExchangeSetNumber ?? default(VolumeId);

		private static (string path, string subpath) SplitPath( string path )
		{
			var p = GetRealPath( path );
			// A null real path means no ENC root was recognised, and Open then returns null.
			if (p == null) return default;

			var d = Directory.GetParent( p );
			if( d != null )
			{
			// Example: /data/set/ENC_ROOT splits into (/data/set, ENC_ROOT).
			return (d.FullName, Path.GetFileName( p ));
			}

			return (p, null);
		}

		private static string GetRealPath(string maybePath)
		{
			// A file path resolves through its containing directory, so a path to the catalog file
			// itself also works; a path that is neither a file nor a directory throws.
			if( !Directory.Exists( maybePath ))
			{
				if (File.Exists( maybePath ))
				{
					return GetRealPath( Path.GetDirectoryName( maybePath ) );
				}
				throw new DirectoryNotFoundException( "Directory does not exist: " + maybePath);
			}

			// A directory with an ENC_ROOT child resolves to that child; otherwise the directory
			// is taken as the root itself if it is named ENC_ROOT or contains the catalog file.
			var encPath = System.IO.Path.Combine( maybePath, "ENC_ROOT" );
			if( Directory.Exists(encPath) )
			{
				return encPath;
			}
			if( Path.GetFileName(maybePath) == "ENC_ROOT" || File.Exists( Path.Combine( maybePath, Catalog031.FILE ) ) )
			{
				return maybePath;
			}

			return null;

		}

		public static ExchangeSet Open( string root )
		{
			var (path, sub) = SplitPath( root );
			if( path != null )
			{
			return new ExchangeSet( path, sub );
			}

			return null;
		}

		private static IFileInfo GetFileInfo( IFileProvider fp, string parent, string fileName )
		{
			return fp.GetFileInfo( parent + '/' + fileName );
		}

		private IFileInfo GetRootFileInfo( string fileName )
		{
			return GetFileInfo( FileProvider, SubPath, fileName );
		}

		private static SerialEnc GetSerialEnc( IFileProvider fp, string parent )
		{
			var serialFile = fp.GetFileInfo( parent + "/S57ENC.TXT" );
			if( serialFile.Exists )
			{
			return SerialEnc.Read( serialFile.CreateReadStream() );
			}

			return null;
		}

		private static ExchangeSetInfo ReadInfo( IFileProvider fp, string parent )
		{
			// Returns null when there is no INFO folder, a case LocateMedium checks for.
			var info = fp.GetDirectoryContents( parent + "/INFO" );
			if( info.Exists )
			{
			return new ExchangeSetInfo( info );
			}

			return null;
		}

		private static ExchangeSetInfo GetInfo( IFileProvider fp, string encRootSubpath )
		{
			return ReadInfo( fp, CatPath(encRootSubpath) );
		}

		/// <summary>
		/// Drops the last path segment to get the directory above the ENC root: ENC_ROOT gives ""
		/// and a/ENC_ROOT gives a; both '/' and '\' count as separators.
		/// </summary>
		private static string CatPath( string pathWithEncRoot )
		{
			var split = pathWithEncRoot.Split( '/', '\\' );
			if( split.Length == 1 ) return "";

			return string.Join( "/", split, 0, split.Length - 1 );
		}

		string IMediaSource.SourcePath => EncRoot;

		public ProductsTxt GetProducts()
		{
			return Info?.GetProducts();
		}

		public override string ToString()
		{
			if( Serial != null )
			{
				return $"{{{Serial}}} {EncRoot}";
			}

			return EncRoot;
		}


		public IMediaInfo LocateMedium(MediaLocation location)
		{
			// A location that names this set's own media type and exchange set number resolves to
			// this instance.
			if( this.MediaType == location.Type && Volume.Number == location.ExchangeSetNumber )
			{
			return this;	
			}
			// Other base media are looked up in STATUS.LST when it exists, and otherwise
			// referenced by number only; any other media type throws.
			if( location.Type == MediaType.BASE )
			{
			// Info is null when there is no INFO folder, so the medium is then referenced by number.
			if (Info != null && Info.HasStatusLst)
			{
				var record = Info.GetStatus().GetRecord( location );
				if (record.HasValue)
				{
				return new StatusLstMediaReference( this, record );
				}
			}
			return new MediaReference( this, location.ExchangeSetNumber );
			}

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Because of yield, an exception from LocateMedium surfaces during enumeration rather than
		/// at the call.
		/// </summary>
		public IEnumerable<IMediaInfo> LocateMedia( IEnumerable<MediaLocation> mediaLocation )
		{
			foreach( var location in mediaLocation )
			{
				yield return LocateMedium( location );
			}
		}

		/// <summary>
		/// Passes the subpath through unchanged, whereas GetFileInfo prefixes SubPath first.
		/// </summary>
		internal IFileInfo GetFileInfoRaw(string subpath)
		{
			return FileProvider.GetFileInfo(subpath);
		}

		internal IDirectoryContents GetDirectoryContentsRaw(string subpath)
		{
			return FileProvider.GetDirectoryContents(CombineWithSubPath(subpath));
		}

		public IFileInfo GetFileInfo(string subpath)
		{
			return GetFileInfoRaw(CombineWithSubPath(subpath));
		}

		/// <summary>
		/// Example: with SubPath ENC_ROOT, GB/FILE becomes ENC_ROOT/GB/FILE; an empty SubPath
		/// leaves the path as it is.
		/// </summary>
		internal string CombineWithSubPath(string subpath)
		{
			if (!String.IsNullOrEmpty(SubPath))
			{
				return SubPath + '/' + subpath;
			}

			return subpath;
		}

		public IDirectoryContents GetDirectoryContents(string subpath)
		{
			return GetDirectoryContentsRaw(subpath);
		}

		public IChangeToken Watch(string filter)
		{
			// Never raises change notifications.
			return NullChangeToken.Singleton;
		}

	}
}

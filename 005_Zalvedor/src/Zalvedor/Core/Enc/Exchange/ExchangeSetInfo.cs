/*
 * Picks PRODUCTS.TXT and STATUS.LST out of an INFO folder listing and parses each one lazily on
 * first request, so a set that lacks either file returns a default value from the matching getter
 * instead of failing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.FileProviders;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
	public class ExchangeSetInfo
	{
		private Lazy<ProductsTxt> productsProvider;
		private Lazy<StatusLst>   statusProvider;
		private IFileInfo productsTxt;
		private IFileInfo statusLst;

		public ExchangeSetInfo(string infoPath)
			: this(new DirectoryFileProvider( infoPath ), "/" ) {}

		public ExchangeSetInfo(IFileProvider provider, string subPath)
			: this(provider.GetDirectoryContents( subPath )) {}

		public ExchangeSetInfo( IEnumerable<IFileInfo> files )
		{
			foreach( var file in files )
			{
				// Names are matched exactly, as the exchange set writes them (upper case).
				switch (file.Name)
				{
					case "PRODUCTS.TXT":
						productsTxt =  file;
						break;
					case "STATUS.LST":
						statusLst = file;
						break;
				}
			}

			// Lazy runs in its default thread-safe mode, so each file is parsed at most once even
			// with concurrent callers, and a parse exception is cached and thrown again.
			this.productsProvider = GetProvider( productsTxt, ProductsTxt.Read );
			this.statusProvider = GetProvider( statusLst, StatusLst.Read );
		}

		public bool HasProductsTxt => this.productsTxt?.Exists ?? false;
		public bool HasStatusLst => this.statusLst?.Exists ?? false;

		public ProductsTxt GetProducts()
		{
			return productsProvider.Value;
		}

		public StatusLst GetStatus()
		{
			return statusProvider.Value;
		}

		private static Lazy<T> GetProvider<T>( IFileInfo fileTxt, Func<System.IO.Stream, T> file )
		{
			// A missing or non-existent file gives default(T) without opening any stream.
			return new Lazy<T>( () => fileTxt == null || !fileTxt.Exists ? default : file( fileTxt.CreateReadStream() ) );
		}
	}
}

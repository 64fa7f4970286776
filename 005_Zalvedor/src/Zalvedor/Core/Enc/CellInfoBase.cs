/*
 * Describes a catalogued cell without loading it. Each identity, extent, scale and status value is
 * read through the current catalogue entry. When a derived class replaces the entry, every one of
 * those properties changes with it. Derived classes also supply the license state and can record
 * an exception.
 */
using System;
using System.Collections.Concurrent;
using Zalvedor.Core.Geo;

namespace Zalvedor.Core.Enc
{
	public abstract class CellInfoBase
	{
		private readonly IEncSource _source;
		private	CatalogueEntry _entry;
		private	Exception      _ex;

		protected CellInfoBase(IEncSource senc, CatalogueEntry entry)
		{
			_source = senc;
			CatalogueEntry = entry;
		}
		public IEncSource Source => _source;

		public string Name       => Identity.Name;
		public CellVersion Version    => Identity.Version;
		/// <summary>
		/// Name and Version are taken from this identity, so all three follow the current entry.
		/// </summary>
		public CellIdentity Identity => CatalogueEntry.Identity;

		public CatalogueEntry CatalogueEntry
		{
			get => _entry;
			protected set => _entry = value;
		}

		public CylRect BoundingBox => CatalogueEntry.BoundingBox;

		public long CompilationScale => CatalogueEntry.CompilationScale;

		public SPoint[][] BoundingPolygon => CatalogueEntry.BoundingPolygon;
		public IntendedUsage IntendedUsage => CatalogueEntry.IntendedUsage;

		public byte ProductSpecification => CatalogueEntry.ProductSpecification;

		public Exception Exception
		{
			get => _ex;
			// Code in derived classes or in the same assembly can record an exception here; this
			// class only stores it.
			protected internal set => _ex = value;
		}

		public bool IsWithdrawn => CatalogueEntry.IsWithdrawn;

		public abstract LicenseState License { get; }
	}
}

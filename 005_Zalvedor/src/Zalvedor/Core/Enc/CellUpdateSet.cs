/*
 * Groups the update files for one cell together with a Security value. It can return the physical
 * path of each file, in the same order as the array.
 */
using System;

namespace Zalvedor.Core.Enc
{
	/// <summary>
	/// Represents a contiguous set of updates for one cell.
	/// </summary>
	public readonly struct CellUpdateSet
	{
		private readonly string     _cellName;
		private readonly Security   _security;
		private readonly UpdateFile[] _updates;

		internal CellUpdateSet(string cellName, Security security, UpdateFile[] updates)
		{
			_cellName   = cellName;
			_security   = security;
			// The array is stored as passed in, and Updates returns that same reference.
			_updates    = updates;
		}

		public	string      CellName => _cellName;
		public	Security    Security => _security;
		public	UpdateFile[]  Updates  => _updates;

		public override string ToString() => $"{CellName} Set contains {Updates.Length} updates.";

		internal string[] GetPhysicalPaths()
		{
			var files = new string[_updates.Length];
			for (int i = 0; i < _updates.Length; i++)
			{
				files[i] = _updates[i].File.PhysicalPath;
				// Fails at the first update whose file has a null physical path, so no partial
				// array is returned.
				if(files[i] == null) { throw new InvalidOperationException("At least one update file did have a full physical path.");}
			}
			return files;
		}
	}
}

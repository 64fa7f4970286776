/*
 * Names one cell edition as a name of one to eight characters plus a CellVersion of edition and
 * update. The name is held as CellNameText and turned back into a string on each read. Equality,
 * hashing and ordering all use that string together with the version, so the three stay
 * consistent. Ordering sorts by name first, then by version.
 */
using System;
using System.Collections.Generic;
using Support;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
	public readonly struct CellIdentity : IEquatable<CellIdentity>, IComparable<CellIdentity>
	{
		private readonly CellNameText _name;
		private readonly CellVersion              _version;

		public CellIdentity(string cellName, int edition, int update) : this(cellName, new CellVersion(edition, update)) { }
		public CellIdentity(string cellName, CellVersion cellVersion)
		{
			if (cellName == null)
			{
				throw new ArgumentNullException(nameof(cellName));
			}
			// A nine-character name such as "ABCDEFGHI" fails here with ArgumentException, as does
			// an empty string.
			if (cellName.Length == 0 || cellName.Length > 8)
			{
				throw new ArgumentException(nameof(cellName));
			}
			var name = CellNameText.From(cellName);
			
				_name = name;
			_version = cellVersion;
		}

		public string Name => CellNameText.ToText(_name);

		public CellVersion Version => _version;

		public void Deconstruct(out string name, out int edition, out int update)
		{
			name = Name;
			edition = Version.EditionNumber;
			update = Version.UpdateNumber;
		}

		public override bool Equals(object obj)
		{
			return obj is CellIdentity other && Equals(other);
		}

		public bool Equals(CellIdentity other)
		{
			// Names are compared as the text from CellNameText.ToText, so equality depends on that
			// text and not on the stored form.
			return Version == other.Version && Name == other.Name;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Combines the version hash and the name hash, the same two parts Equals compares,
				// so equal identities hash equally.
				var hashCode = -1174977327;
				hashCode = (hashCode * -1521134295) + _version.GetHashCode();
				hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Name);
				return hashCode;
			}
		}

		public static bool operator ==(CellIdentity identity1, CellIdentity identity2)
		{
			return identity1.Equals(identity2);
		}

		public static bool operator !=(CellIdentity identity1, CellIdentity identity2)
		{
			return !(identity1 == identity2);
		}

		public override string ToString()
		{
			return $"{Name} - {Version}";
		}

		public int CompareTo(CellIdentity other)
		{
			// The ordinal comparison orders by character code, so "B..." sorts before "a...". The
			// version decides only when the names match exactly.
			var compare = string.Compare(Name, other.Name, StringComparison.Ordinal);
			if (compare == 0)
			{
				var version = Version;
				compare = version.CompareTo(other.Version);
			}
			return compare;
		}
	}
}

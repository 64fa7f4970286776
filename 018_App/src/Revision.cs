using System;

namespace App
{
	/// <summary>Define a UCSX Version number</summary>
	public struct Revision : System.IComparable<Revision>, IEquatable<Revision>
	{
		private readonly int Edition;
		private readonly int Update;

		public Revision(int edition, int update) {
			this.Edition = edition;
			this.Update = update;
		}

		public int Major {
			get { return this.Edition; }
		}

		public int Minor {
			get { return this.Update; }
		}

		public static bool operator ==(Revision left, Revision right) => left.Equals(right);

		public static bool operator !=(Revision left, Revision right) => !left.Equals(right);

		/// <summary>
		/// On a tie the right-hand value is returned; equal values are interchangeable anyway.
		/// </summary>
		public static Revision Max(Revision left, Revision right) {
			if (left.CompareTo(right) <= 0) {
				return right;
			}
			return left;
		}

		/// <summary>Test to see if the lefthand number is greater than the righthand</summary>
		static public bool GreaterThan(Revision left, Revision right) {
			return left.CompareTo(right) > 0;
		}
		/// <summary>Test to see if the lefthand number is less than the righthand</summary>
		static public bool LessThan(Revision left, Revision right) {
			return left.CompareTo(right) < 0;
		}
		/// <summary>Test to see if the lefthand number is greater than or equal to the righthand</summary>
		static public bool GreaterThanOrEqual(Revision left, Revision right) {
			// 2.1 against 2.0 gives true.
			return (AreEqual(left, right) ? true : false) || (GreaterThan(left, right) ? true : false);
		}
		/// <summary>Test to see if the lefthand number is less than or equal to the righthand</summary>
		static public bool LessThanOrEqual(Revision left, Revision right) {
			// 2.0 against 2.0 gives true.
			return (AreEqual(left, right) ? true : false) || (LessThan(left, right) ? true : false);
		}

		/// <summary>
		/// Edition decides first, and the update only breaks ties, so 3.0 sorts after 2.15.
		/// </summary>
		public int CompareTo(Revision other) {
			int result;
			result = this.Major.CompareTo(other.Major);
			if (result != 0) {
				return result;
			}
			return this.Minor.CompareTo(other.Minor);
		}

		/// <summary>
		/// Equality follows the ordering, so equal values always compare as zero.
		/// </summary>
		public bool Equals(Revision other) {
			return this.CompareTo(other) == 0;
		}
		public override bool Equals(object obj) {
			if (obj is Revision) {
				return this.Equals((Revision)obj);
			}
			return false;
		}
		public override int GetHashCode() {
			var majorHash = this.Major.GetHashCode();
			var factor = 397;
			return majorHash ^ factor * this.Minor.GetHashCode();
		}
		public bool IsDefined {
			get {
				// Only 0.0 counts as undefined; edition 0 with update 1 or more is defined, and
				// any nonzero edition is defined.
				if (this.Major == (0)) {
					return this.Minor > 0;
				}
				return true;
			}
		}

		public override string ToString() {
			return String.Format("{0}.{1}", (object)this.Major, (object)this.Minor);
		}

		/// <summary>Test to see if the lefthand number is equal to the righthand</summary>
		static public bool AreEqual(Revision left, Revision right) {
			return left.Equals(right);
		}
		/// <summary>Test to see if the lefthand number is not equal to the righthand</summary>
		static public bool AreNotEqual(Revision left, Revision right) {
			return !AreEqual(left, right);
		}
	}
}

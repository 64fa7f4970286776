/*
 * Immutable edition/update pair for a cell, stored as two bytes and usable as a value key through
 * equality and hashing. Ordering treats edition 0 with a non-zero update as a withdrawal and ranks
 * it after every ordinary version. The four relational operators derive from CompareTo, and
 * NextUpdate produces the following update within the same edition.
 */
using System;
using Support;

namespace Zalvedor.Core.Enc
{
	public struct CellVersion : IEquatable<CellVersion>, IComparable<CellVersion>
  {
    readonly byte edition;
    readonly byte update;

    /// <summary>
    /// The byte casts keep only the low eight bits, so 256 becomes 0 and 300 becomes 44.
    /// </summary>
    public CellVersion( int edition, int update )
    {
      this.edition = (byte)edition;
      this.update = (byte)update;
    }

    /// <summary>
    /// Only the default (0,0) reports no value.
    /// </summary>
    public bool HasValue => edition > 0 || update > 0;
    public int EditionNumber => edition;
    public int UpdateNumber => update;

    public void Deconstruct( out int edition, out int update )
    {
      var e = this.edition;
      var u = this.update;

      edition = e;
      update = u;
    }

    public override string ToString() => string.Format( StringTable.GetString( 499 ), this.edition, this.update );
    public override bool Equals(object obj)
    {
      if( !( obj is CellVersion ) )
        return false;

      return this.Equals( (CellVersion)obj );
    }
    public bool Equals( CellVersion version ) => this.edition == version.edition && this.update == version.update;
    public override int GetHashCode() => ( unchecked( -2142783958 * -1521134295 ) + edition.GetHashCode() ) * -1521134295 + update.GetHashCode();

    public bool IndicatesWithdrawal => this.EditionNumber == 0 && this.UpdateNumber > 0;
    /// <summary>
    /// Withdrawals compare by update alone and sort above everything else, so (0,1) &gt; (9,9).
    /// (0,0) is not a withdrawal and sorts below (1,0).
    /// </summary>
    public int CompareTo( CellVersion other )
    {
      if( this.IndicatesWithdrawal )
      {
        if( other.IndicatesWithdrawal )
          return this.UpdateNumber.CompareTo( other.UpdateNumber );
        else
          return 1;
      }
      else if( other.IndicatesWithdrawal )
        return -1;

      int result = this.EditionNumber.CompareTo( other.EditionNumber );
      if( result == 0 )
        result = this.UpdateNumber.CompareTo( other.UpdateNumber );
      return result;
    }
    public static bool operator >( CellVersion version1, CellVersion version2 ) => version1.CompareTo( version2 ) > 0;
    /// <summary>
    /// Defining &lt;= and &lt; by negation keeps them consistent with CompareTo.
    /// </summary>
    public static bool operator <=( CellVersion version1, CellVersion version2 ) => !( version1 > version2 );
    public static bool operator >=( CellVersion version1, CellVersion version2 ) => version1.CompareTo( version2 ) >= 0;
    public static bool operator <( CellVersion version1, CellVersion version2 ) => !( version1 >= version2 );
    public static bool operator ==( CellVersion version1, CellVersion version2 ) => version1.Equals( version2 );
    public static bool operator !=( CellVersion version1, CellVersion version2 ) => !( version1 == version2 );

    /// <summary>
    /// An update of 255 wraps to 0 through the constructor's cast. (0,0) becomes (0,1), which
    /// counts as a withdrawal.
    /// </summary>
    internal CellVersion NextUpdate() => new CellVersion( this.EditionNumber, this.UpdateNumber + 1 );
  }
}

/*
 * Exception raised when a cell fails to load. Constructors given only the cell info build their
 * message by formatting the cell's Identity into string table entry 548, and the protected
 * constructor supports deserialization of this [Serializable] type.
 */
using System;
using System.Runtime.Serialization;
using Support;

namespace Zalvedor.Core.Enc
{
  [Serializable]
  public class CellLoadException : Exception
  {
    public CellLoadException() { }
    public CellLoadException( CellInfoBase cellInfo ) : this( cellInfo, GetMessage( cellInfo ) ) { }
    public CellLoadException( CellInfoBase cellInfo, string message ) : base( message ) { }
    public CellLoadException( CellInfoBase cellInfo, Exception inner ) : this( cellInfo, GetMessage( cellInfo ), inner ) { }
    public CellLoadException( CellInfoBase cellInfo, string message, Exception inner ) : base( message, inner ) { }
    protected CellLoadException( SerializationInfo info, StreamingContext context ) : base( info, context ) { }

    /// <summary>
    /// A null cellInfo throws NullReferenceException here, before any base constructor runs.
    /// </summary>
    static string GetMessage( CellInfoBase cellInfo ) => string.Format( StringTable.GetString( 548 ), cellInfo.Identity );
  }
}

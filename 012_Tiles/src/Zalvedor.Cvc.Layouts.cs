using System.Runtime.InteropServices;

namespace Tiles {
  /// <summary>
  /// Pack = 1 adds no padding, so Left sits at offset 0 and Right at 4, eight bytes total.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  [StructSize(8)]
  internal struct PackedPair {
    public int Left;
    public int Right;
  }

  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  [StructSize(20)]
  internal struct Descriptor {
    public readonly Coordinate Handle;
    public readonly uint Size;
  }

  /// <summary>
  /// Stored as a two-byte ushort value.
  /// </summary>
  public enum Level : ushort {
    First = 0,
    Second = 1,
    Third = 2,
    Fourth = 3,
    // Names the tile reader uses, by the layout each kind has: a single position reference
    // (Second), runs of positions (Third), runs plus parts (Fourth).
    tcCoordinate = Second,
    lcCoordinate = Third,
    lcpCoordinates = Third,
    pcCoordinates = Fourth,
    emCoordinates = Fourth,
    ConnectedCoordinates = Fourth
  }
}

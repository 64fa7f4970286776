/*
 * Binds a path point to a position index, so an outline source can enumerate the items of type T
 * inside a requested area on demand.
 */
using Zalvedor.Core.Geo;

namespace Tiles
{
  internal struct LayerEnumerable<T> : OutlineSource<T>
  {
    private PathPoint point;
    private PositionIndexBase<T> index;

    public LayerEnumerable(
      PathPoint point,
      PositionIndexBase<T> index)
    {
      this.point = point;
      this.index = index;
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator2(
      CylRect area)
    {
      return this.point.Enumerate<T>(this.index, area).GetEnumerator();
    }
  }
}

/*
 * Pairs a tile block with a position index, so a feature record query over three areas is passed
 * on to the block's filter.
 */
using Zalvedor.Core.Geo;

namespace Tiles
{
  internal struct LayerQuery<T> : FeatureRecord<T>
  {
    private TileBlock block;
    private PositionIndexBase<T> index;

    public LayerQuery(
      TileBlock block,
      PositionIndexBase<T> index)
    {
      this.block = block;
      this.index = index;
    }

    public ITileResult<T> Query(
      CylRect first,
      CylRect second,
      CylRect third)
    {
      return this.block.Filter<T>(this.index, first, second, third);
    }
  }
}

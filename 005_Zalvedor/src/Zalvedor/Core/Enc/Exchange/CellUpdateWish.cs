/*
 * Read-only pair of a cell name and its UpdateWish, produced for each pending update in a report.
 * Deconstruct lets callers unpack it as (cell, update) in a foreach.
 */
namespace Zalvedor.Core.Enc.Exchange
{
    public readonly struct CellUpdateWish
    {
        private readonly string cell;
        private readonly UpdateWish update;

        public CellUpdateWish(string cell, UpdateWish updateWish)
        {
            this.cell=cell;
            this.update=updateWish;
        }

        public string Cell => cell;

        public UpdateWish Update => update;

        public void Deconstruct(out string cell, out UpdateWish update)
        {
            cell=this.Cell;
            update=this.Update;
        }
    }
}

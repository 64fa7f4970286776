/*
 * Pairs a cell name with the group of revisions held for it.
 */
namespace App
{
    public sealed class CellEntry2
    {
        public CellEntry2()
        {
        }

        public string CellName { get; set; }

        public HoldingGroup HoldingInfo { get; set; }
    }
}

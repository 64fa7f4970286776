namespace Zalvedor.Core.S63
{
    /// <summary>
    /// Supplies the cell permit for a cell name, or null when there is none.
    /// </summary>
    public interface IPermitProvider
    {
        CellPermit GetChartPermit(string cellName);
    }
}

namespace Lanbezo.Core.Models
{
    /// <summary>
    /// Server answer of <see cref="AutoUpdater.IAvcsService.KeyToStatus"/>.
    /// </summary>
    public sealed class AvcsPermitKeyValidationResponse
    {
    }

    /// <summary>
    /// Permitted or held cells set against the available ones (<see cref="AutoUpdater.IAvcsService.Reconciliation"/>).
    /// </summary>
    public sealed class CellReconciliation
    {
    }

    /// <summary>
    /// The catalogue data store of <see cref="AutoUpdater.IAvcsService"/>.
    /// </summary>
    public sealed class CatalogueStore
    {
    }
}

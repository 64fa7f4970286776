using Zalvedor.Core.Enc;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// The S-63 loader as the ENC library sees it: a licence source for protected cells.
    /// </summary>
    public interface IS63 : ICellLicenseSource
    {
    }
}

/*
 * Update status of a product; Unknown comes first, so an unset value reads as Unknown.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace Zalvedor.Core.Enc.Exchange
{
    public enum ProductUpdateState
    {
        Unknown,
        NotAvailable, Ignored, OutOfDate, UpToDate, CannotBeUpdated
    }
}

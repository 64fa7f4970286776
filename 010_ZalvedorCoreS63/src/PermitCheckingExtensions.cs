/*
 * Checks each permit in a collection against an S-63 identity or hardware ID and throws on the
 * first one that fails. Otherwise it returns the same collection so the call can be chained.
 */
using Zalvedor.Core.Enc;
using System;

namespace Zalvedor.Core.S63
{
    public static class PermitCheckingExtensions
    {
        public static PermitCollection EnsureS63Identity(this PermitCollection permits, S63Identity identity)
        {
            permits.VerifyPermits(identity.GetPermitVerifier());
            return permits;
        }

        public static PermitCollection EnsureS63Identity(this PermitCollection permits, HardwareId identity)
        {
            var c = new CellPermitVerifier(identity);
            permits.VerifyPermits(c);
            return permits;
        }

        internal static void VerifyPermits(this PermitCollection permits, CellPermitVerifier checker)
        {
            foreach (var pm in permits)
            {
                // The loop stops at the first permit that fails. An empty collection passes.
                if (!checker.CheckPermit(pm.Permit))
                {
                    throw Sse.Exception(13);
                }
            }
        }
    }
}

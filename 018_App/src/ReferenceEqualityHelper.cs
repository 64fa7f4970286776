namespace App {
    
    
    internal sealed class ReferenceEqualityHelper {
        
        /// <summary>
        /// Compares two revisions through Revision.GreaterThanOrEqual.
        /// </summary>
        internal static bool IsAtLeast(Revision first, Revision second) {
            return Revision.GreaterThanOrEqual(first, second);
        }
    }
}

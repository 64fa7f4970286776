namespace App {
    
    
    internal sealed class ReferenceEqualityHelper {
        
        /// <summary>
        /// Compares two revisions through Revision.EqualTo.
        /// </summary>
        internal static bool AreSame(Revision first, Revision second) {
            return Revision.EqualTo(first, second);
        }
    }
}

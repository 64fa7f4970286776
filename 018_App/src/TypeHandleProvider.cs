/*
 * Returns the runtime type handle of AssemblyMarker from a typeof expression.
 */
namespace App {
    
    
    internal sealed class TypeHandleProvider {
        
        internal static global::System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(AssemblyMarker).TypeHandle;
        }
    }
}

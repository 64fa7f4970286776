/*
 * Clears a caller's configured awaiter variable by assigning it the default value through a ref
 * parameter.
 */
namespace App {
    using s=global::System.Runtime.CompilerServices;
    
    
    internal sealed class ConfiguredAwaiterHelper {
        
        internal static void Reset(ref s.ConfiguredTaskAwaitable<int>.ConfiguredTaskAwaiter awaiter) {
            awaiter = default(System.Runtime.CompilerServices.ConfiguredTaskAwaitable<int>.ConfiguredTaskAwaiter);
        }
    }
}

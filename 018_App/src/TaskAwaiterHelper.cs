/*
 * Resets the caller's TaskAwaiter variable to its default value through a ref parameter.
 */
namespace App {
    using s=global::System.Runtime.CompilerServices;
    
    
    internal sealed class TaskAwaiterHelper {
        
        internal static void Reset(ref s.TaskAwaiter awaiter) {
            awaiter = default(System.Runtime.CompilerServices.TaskAwaiter);
        }
    }
}

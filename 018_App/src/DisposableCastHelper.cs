/*
 * Returns the value as IDisposable, or null when it is null or does not implement IDisposable.
 */
namespace App {
    
    
    internal sealed class DisposableCastHelper {
        
        internal static global::System.IDisposable AsDisposable(object value) {
            return value as global::System.IDisposable;
        }
    }
}

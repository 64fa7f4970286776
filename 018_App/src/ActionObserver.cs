using System;

namespace App
{
    /// <summary>
    /// Works as an <see cref="IPackageBuilderBase"/> that hands every <see cref="InstalledPackage"/> to a callback.
    /// </summary>
    public sealed class ActionObserver : IPackageBuilderBase
    {
        private Action<InstalledPackage> _packageReady;

        public ActionObserver(Action<InstalledPackage> packageReady)
        {
            _packageReady = packageReady;
        }

        /// <summary>
        /// Runs on the caller's thread with no lock, so concurrent calls reach the callback
        /// concurrently.
        /// </summary>
        public void OnNext(InstalledPackage package)
        {
            _packageReady(package);
        }
    }
}

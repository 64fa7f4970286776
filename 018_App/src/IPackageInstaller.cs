/*
 * Disposable contract exposing a package's entry, data stream and name, plus an install step.
 */
using System;
using System.IO;

namespace App
{
    public interface IPackageInstaller : IDisposable
    {
        PackageEntry Download { get; }
        Stream PackageData { get; }
        string PackageName { get; }
        void Install();
    }
}

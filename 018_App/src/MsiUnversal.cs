/*
 * Declares permit contracts: format a policy version as text, find an installed package by name
 * through an installer, and expose a permit's fields.
 */
using System;

namespace App
{
    public interface IPermitFormatter
    {
        string FormatPermit(IPolicyVersion version);
    }

    public interface IPermitResolver
    {
        InstalledPackage ResolvePermit(IPackageInstaller installer, string name);
    }

    public interface IPermitInfo
    {
        string Name { get; }
        Guid Provider { get; }
        string UserPermit { get; }
        string PermitTxt { get; }
    }
}

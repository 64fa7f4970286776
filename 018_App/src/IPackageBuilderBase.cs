/*
 * Declares a single callback through which implementers are handed each installed package.
 */
namespace App
{
  public interface IPackageBuilderBase {
    void OnNext (InstalledPackage package);
    }
  }

/*
 * Adds registration and removal to the locator; the new() constraint on Register<T> lets the
 * registry construct T itself.
 */
namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IProductSpecificationRegistry :
        IProductSpecificationLocator
    {
        void DeregisterAll();
        void Deregister(IS57ProductSpecification productSpec);
        void Deregister<T>() where T : IS57ProductSpecification;
        void Register<T>() where T : IS57ProductSpecification, new();
        void Register(IS57ProductSpecification productSpec);
    }
}

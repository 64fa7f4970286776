namespace Zalvedor.Core.Enc.ProductSpecifications
{

    public static class ProductSpecificationLocator
    {
        private static IProductSpecificationLocator _default;

        /// <summary>
        /// Gets or sets the default specification locator used for opening files.
        /// </summary>
        public static IProductSpecificationLocator Default
        {
            // Falls back to the registry default on every read, so replacing
            // ProductSpecificationRegistry.Default also changes this locator unless one was set
            // explicitly.
            get => _default ?? (ProductSpecificationRegistry.Default);
            set => _default = value;
        }
    }
}

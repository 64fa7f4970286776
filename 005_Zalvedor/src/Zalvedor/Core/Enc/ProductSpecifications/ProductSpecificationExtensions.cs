/*
 * Adds two helpers to the locator and registry interfaces: one turns a failed lookup into an
 * exception, and the other lets a specification register itself.
 */
using System;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{

    public static class ProductSpecificationExtensions
    {
        public static IS57ProductSpecification GetProductSpecification(this IProductSpecificationLocator locator, DataSetIdentification dsid)
        {
            if (dsid is null) throw new ArgumentNullException(nameof(dsid), "DataSetIdentification cannot be null.");
            // The message lists the dataset's PRSP, PRSD and PRED values, so the combination that
            // was not handled can be identified.
            if (!locator.TryGetProductSpecification(dsid, out var result))
                throw new ProductSpecificationException($"Cannot handle file with PRSP: {dsid.ProductSpecification}, PRSD: {dsid.ProductSpecificationDescription}, PRED: {dsid.ProductSpecificationEdition}.");
            return result;
        }

        public static void RegisterWith(this IS57ProductSpecification specification, IProductSpecificationRegistry registry) => registry.Register(specification);
    }

}

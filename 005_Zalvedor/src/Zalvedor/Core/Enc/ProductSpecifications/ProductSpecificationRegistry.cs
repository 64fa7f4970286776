/*
 * Keeps product specifications grouped by product specification ID and picks the one that supports
 * a given dataset identification. Subclasses of S57ProductSpecification are filed under their own
 * ID, and any other implementation goes under 0, which acts as a fallback group. The default
 * registry fills itself on first use of the type by scanning loaded assemblies and instantiating
 * every subclass it finds. A lookup tries the dataset's own ID group first and then group 0.
 * Within a group it returns the first registered entry whose IsSupported accepts the dataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{

    public class ProductSpecificationRegistry : IProductSpecificationRegistry, IProductSpecificationLocator
    {
        /// <summary>
        /// Key is the ID of the specification. 0 is used for specifications that are not derived from <see cref="S57ProductSpecification"/>.
        /// </summary>
        private readonly Dictionary<byte, List<IS57ProductSpecification>> _specifications;

        /// <summary>
        /// Only the default registry fills itself; the public constructor starts empty.
        /// </summary>
        private ProductSpecificationRegistry(bool isDefault)
        {
            _specifications = new Dictionary<byte, List<IS57ProductSpecification>>();

            if (isDefault)
            {
                RegisterAllProductSpecifications();
            }
        }

        public ProductSpecificationRegistry() : this(false) { }

        /// <summary>
        /// The static initializer runs this once, so the assembly scan happens a single time.
        /// Replacing Default does not run it again.
        /// </summary>
        private static IProductSpecificationRegistry _default = CreateDefault();
        public static IProductSpecificationRegistry CreateDefault() => new ProductSpecificationRegistry(true);
        public static IProductSpecificationRegistry Default { get => _default; set => _default = value; }

        public void DeregisterAll() => _specifications.Clear();
        /// <summary>
        /// Each list is walked backwards so that RemoveAt does not shift entries still to be
        /// checked. Lists that become empty stay in the dictionary.
        /// </summary>
        void Deregister(Func<IS57ProductSpecification, bool> predicate)
        {
            foreach (var list in _specifications.Values)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                    if (predicate(list[i])) list.RemoveAt(i);
            }

        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of T stay registered.
        /// </summary>
        public void Deregister<T>() where T : IS57ProductSpecification =>
            Deregister(_ => _.GetType() == typeof(T));
        public void Deregister(IS57ProductSpecification instance) =>
            Deregister(_ => _ == instance);

        /// <summary>
        /// Registers a product specification under its product specification ID.
        /// </summary>
        /// <param name="specificationObject">The instance of the specification.</param>
        public void Register(S57ProductSpecification specificationObject) =>
            Register(specificationObject.ProductSpecificationId, specificationObject);

        /// <summary>
        /// Dispatches on the runtime type, so a subclass passed through the interface still lands
        /// under its own ID rather than 0.
        /// </summary>
        public void Register(IS57ProductSpecification specificationObject)
        {
            if (specificationObject is S57ProductSpecification spec)
            {
                Register(spec);
            }
            else
            {
                Register(0, specificationObject);
            }
        }

        /// <summary>
        /// Nothing checks for duplicates, so an instance registered twice appears twice in its
        /// list.
        /// </summary>
        private void Register(byte id, IS57ProductSpecification specificationObject)
        {
            if (!_specifications.TryGetValue(id, out var list))
                _specifications[id] = list = new List<IS57ProductSpecification>();

            list.Add(specificationObject);
        }

        public void Register<T>() where T : IS57ProductSpecification, new()
        {

            if (typeof(S57ProductSpecification).IsAssignableFrom(typeof(T)))
            {
                Register(CreateInstanceForConstructibles(typeof(T)));
            }
            else
            {
                Register(new T());
            }
        }

        private static S57ProductSpecification CreateInstanceForConstructibles(Type specType)
        {
            S57ProductSpecification result;
            try
            {
                // nonPublic is true, so a private parameterless constructor such as a singleton's
                // also works. Any failure, for example on an abstract type, is wrapped in
                // ProductSpecificationException.
                result = Activator.CreateInstance(specType, true) as S57ProductSpecification;
            }
            catch (Exception ex)
            {
                throw new ProductSpecificationException($"Could not instatiate type {specType} in registry. Make sure it has NO parameter constructor declared either privately or publicly.", ex);
            }

            if (result == null)
                throw new ProductSpecificationException($"Could not instatiate {specType} in registry. Make sure it has {nameof(S57ProductSpecification)} as base class.");

            return result;
        }

        private void RegisterAllProductSpecifications()
        {
            var assemblyName = typeof(ProductSpecificationRegistry).GetTypeInfo().Assembly.GetName();

            // Looks only at assemblies already loaded that are this assembly or reference it. From
            // those it takes public types assignable to S57ProductSpecification, other than the
            // base class itself.
            var types = from s in AppDomain.CurrentDomain.GetAssemblies()
                        where s.GetName().Name == assemblyName.Name || s.GetReferencedAssemblies().Any(_ => _.Name == assemblyName.Name)
                        from type in s.GetExportedTypes()
                        where type != typeof(S57ProductSpecification) && typeof(S57ProductSpecification).IsAssignableFrom(type)
                        select type;

            foreach (var type in types)
            {
                var productSpecification = CreateInstanceForConstructibles(type);
                Register(productSpecification.ProductSpecificationId, productSpecification);
            }
        }

        public bool TryGetProductSpecification(DataSetIdentification dsid, out IS57ProductSpecification spec)
        {
            // dsid is dereferenced without a check. If no entry in the dataset's own ID group
            // supports it, group 0 is tried next.
            if (TryGetSpecification(dsid, dsid.ProductSpecification, out spec)) return true;
            return TryGetSpecification(dsid, 0, out spec);
        }

        private bool TryGetSpecification(DataSetIdentification dsid, byte id, out IS57ProductSpecification result)
        {
            if (_specifications.TryGetValue(id, out var specs))
            {
                foreach (var item in specs)
                {
                    if (item.IsSupported(dsid))
                    {
                        result = item;
                        return true;
                    }
                }
            }

            result = null;
            return false;
        }
    }
}

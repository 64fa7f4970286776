/*
 * Loads a companion assembly whose bytes are kept as a manifest resource of the executing
 * assembly, and serves it through assembly-resolve handlers. The static constructor first hands
 * both handlers, bound to the current domain, to registrar helpers. It then loads the assembly
 * named by GetSimpleName and stores the result in embeddedAssembly. OnResourceResolve answers a
 * request for that name by decoding the resource of the same name into bytes. OnAssemblyResolve
 * returns the stored assembly for names in its list.
 */
namespace Zalvedor.Draw.Cvc
{
    using System;
    using System.Reflection;

    internal sealed class EmbeddedAssemblyLoader
    {
        // Fields
        private static readonly Assembly embeddedAssembly;

        // Methods
        static EmbeddedAssemblyLoader()
        {
            // The handlers are registered before the load below, so they are already in place
            // while that load runs.
            AppDomainRegistrar.AddAssemblyResolve(AppDomainProvider.GetCurrent(), new ResolveEventHandler(EmbeddedAssemblyLoader.OnAssemblyResolve));
            AppDomainHandlerRegistrar.AddAssemblyResolve(AppDomainProvider.GetCurrent(), new ResolveEventHandler(EmbeddedAssemblyLoader.OnResourceResolve));
            Assembly assembly = ExecutingAssemblyProvider.Get();
            string simpleName = EmbeddedAssemblyLoader.GetSimpleName(assembly);
            EmbeddedAssemblyLoader.embeddedAssembly = AssemblyFromNameLoader.LoadFrom(simpleName);
        }

        /// <summary>
        /// Calling this does nothing itself, but the runtime first runs the static constructor if
        /// it has not run yet.
        /// </summary>
        internal static void Noop()
        {
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = ExecutingAssemblyProvider.Get();
            string simpleName = EmbeddedAssemblyLoader.GetSimpleName(assembly);
            // Only a request for exactly the derived name is answered; any other name gets null,
            // so other handlers can supply it.
            if (StringEqualityChecker.AreEqual(ResolveEventArgsNameProvider.GetName(args), simpleName))
            {
                // The resource carries the same derived name and goes through BlobDecoder with the
                // same constant that the data and string readers use.
                byte[] data = BlobDecoder.Decode(0x61L, ManifestResourceOpener.Open(assembly, simpleName));
                return AssemblyFromBytesLoader.Load(data);
            }
            return null;
        }

        private static string GetSimpleName(Assembly assembly)
        {
            string name = AssemblyFullNameProvider.Get(assembly);
            // Keeps only the text before the first comma: "Geo, Culture=neutral" gives "Geo", and
            // a name without a comma is kept whole.
            int commaIndex = StringIndexOf.Find(name, ',');
            if (commaIndex >= 0)
            {
                name = StringSubstring.Get(name, 0, commaIndex);
            }
            // The '&' character is passed on, so the resource and the load use a name distinct
            // from the plain assembly name.
            return SuffixAppender.Append(name, '&');
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (EmbeddedAssemblyLoader.embeddedAssembly != null)
            {
                string[] names = ReferencedAssemblyNames.Get(EmbeddedAssemblyLoader.embeddedAssembly);
                // The loop stops at the first entry equal to the requested name; with no match the
                // handler returns null.
                for (int index = 0; index < ArrayLengthProvider.Get(names); index++)
                {
                    string name = names[index];
                    if (StringEqualityComparer.AreEqual(name, ResolveEventArgsNameProvider.GetName(args)))
                    {
                        return EmbeddedAssemblyLoader.embeddedAssembly;
                    }
                }
                return null;
            }
            // This is reached only while embeddedAssembly is null, so it returns null, for example
            // during the static constructor before the load completes.
            return EmbeddedAssemblyLoader.embeddedAssembly;
        }
    }
}

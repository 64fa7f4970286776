namespace Zalvedor.Draw.Cvc
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Registers resolve handlers on the current AppDomain so that a companion assembly stored as a
    /// manifest resource can be loaded when it is requested.
    /// </summary>
    internal sealed class EmbeddedAssemblyLoader
    {
        // Fields
        private static readonly Assembly embeddedAssembly;

        // Methods
        static EmbeddedAssemblyLoader()
        {
            // Both handlers are hooked before the load on line 191. A resolve triggered by that
            // load can therefore already be answered from the resource.
            AppDomainRegistrar.c346ceda8bbdb86cf1d909e3fcced6f6d(AppDomainProvider.c52b49f988451c74482945978fe9f4100(), new ResolveEventHandler(EmbeddedAssemblyLoader.OnAssemblyResolve));
            AppDomainHandlerRegistrar.c346ceda8bbdb86cf1d909e3fcced6f6d(AppDomainProvider.c52b49f988451c74482945978fe9f4100(), new ResolveEventHandler(EmbeddedAssemblyLoader.OnResourceResolve));
            Assembly assembly = ExecutingAssemblyProvider.c52b49f988451c74482945978fe9f4100();
            string simpleName = EmbeddedAssemblyLoader.GetSimpleName(assembly);
            EmbeddedAssemblyLoader.embeddedAssembly = AssemblyFromNameLoader.c52b49f988451c74482945978fe9f4100(simpleName);
        }

        /// <summary>
        /// Calling this from another class forces the static constructor, and so the handler
        /// registration, to run first.
        /// </summary>
        internal static void Noop()
        {
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = ExecutingAssemblyProvider.c52b49f988451c74482945978fe9f4100();
            string simpleName = EmbeddedAssemblyLoader.GetSimpleName(assembly);
            // Only a request whose name equals this assembly's simple name is served. Returning
            // null lets the runtime try other handlers.
            if (StringEqualityChecker.c346ceda8bbdb86cf1d909e3fcced6f6d(ResolveEventArgsNameProvider.c346ceda8bbdb86cf1d909e3fcced6f6d(args), simpleName))
            {
                byte[] data = StreamReader.cb90044430d857bc9427981d4789dbc45(0x61L, ManifestResourceOpener.c346ceda8bbdb86cf1d909e3fcced6f6d(assembly, simpleName));
                return AssemblyFromBytesLoader.c52b49f988451c74482945978fe9f4100(data);
            }
            return null;
        }

        private static string GetSimpleName(Assembly assembly)
        {
            string name = AssemblyFullNameProvider.c346ceda8bbdb86cf1d909e3fcced6f6d(assembly);
            int commaIndex = StringIndexOf.c346ceda8bbdb86cf1d909e3fcced6f6d(name, ',');
            if (commaIndex >= 0)
            {
                name = StringSubstring.c346ceda8bbdb86cf1d909e3fcced6f6d(name, 0, commaIndex);
            }
            return StringIntern.c52b49f988451c74482945978fe9f4100(name, '&');
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // When no embedded assembly loaded, the null return below means no request is
            // answered.
            if (EmbeddedAssemblyLoader.embeddedAssembly != null)
            {
                string[] names = AssemblyNamesSplitter.c346ceda8bbdb86cf1d909e3fcced6f6d(EmbeddedAssemblyLoader.embeddedAssembly);
                for (int index = 0; index < ArrayLengthProvider.caf8989a3d468e5405ef21aaf327b4cd5(names); index++)
                {
                    string name = names[index];
                    // Only a name listed for the embedded assembly gets it back. Anything else
                    // falls through to null.
                    if (StringEqualityComparer.c52b49f988451c74482945978fe9f4100(name, ResolveEventArgsNameProvider.c346ceda8bbdb86cf1d909e3fcced6f6d(args)))
                    {
                        return EmbeddedAssemblyLoader.embeddedAssembly;
                    }
                }
                return null;
            }
            return EmbeddedAssemblyLoader.embeddedAssembly;
        }
    }
}

using Tiles;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
namespace Tiles {
    /// <summary>
    /// Hooks assembly resolution when the type is first touched. Touch exists only to trigger the
    /// static constructor.
    /// </summary>
    internal sealed class AssemblyResolver {
        static readonly
        Assembly loadedAssembly;

        /// <summary>
        /// Both handlers are registered before LoadFrom below, so a resolve raised during that load
        /// already has a handler to answer it.
        /// </summary>
        static AssemblyResolver() {
            (System.AppDomain.CurrentDomain).AssemblyResolve +=
            new
            ResolveEventHandler(AssemblyResolver.ResolveFromLoaded);

            (AppDomain.CurrentDomain).AssemblyResolve +=
            new
            ResolveEventHandler(
            (
            sender,
            args
            ) =>
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string resourceName = GetResourceName(asm);

                // Answers only a request whose name exactly matches the derived resource name. Any
                // other request gets null, so other handlers can try.
                if (args.Name.Equals(resourceName))
                {
                    System.IO.Stream stream = asm.GetManifestResourceStream(resourceName);
                    byte[] data =
                    StreamDecoder.
                    Decode(97L, stream);
                    return (Assembly.Load(data));
                }
                return (null);
            }
            );

            Assembly executingAssembly
            = Assembly.GetExecutingAssembly();

            string
            resourceName = AssemblyResolver.GetResourceName(executingAssembly);

            // The field is assigned only after both handlers are registered. Until then,
            // ResolveFromLoaded falls through to return null.
            loadedAssembly =
            Assembly.LoadFrom(resourceName);
        }

        internal static void Touch()
        {
        }

        private static
            string
            GetResourceName(
            Assembly assembly
            )
        {
            // Keeps the simple name before the first comma. For example, "Lib, Version=…" becomes
            // "Lib".
            string
            name
            = assembly.FullName;

            int
            commaIndex
            = name.IndexOf(',');

            if (commaIndex >= 0)
                name =
                name.
                Substring(0, commaIndex);
            return (
            SuffixAppender.
            Append(
            name,

            '&'
            )
            );
        }

        private static
        Assembly
        ResolveFromLoaded(
        object sender,
        ResolveEventArgs args)
        {
            // Returns the loaded assembly only for names it directly references. Each match is
            // compared by simple name with ordinal string equality.
            if (null != loadedAssembly)
            {
                string[] referencedNames =
                loadedAssembly.GetReferencedAssemblies().Select(ag => ag.Name).ToArray();

                for (int index = 0, total = referencedNames.Length; index < total; ++index)
                {
                    var referencedName =
                        referencedNames[index];

                    if (string.Equals(referencedName, args.Name))
                        return (AssemblyResolver.loadedAssembly);
                }
                return (null);
            }

            return (loadedAssembly);
        }
    }
}

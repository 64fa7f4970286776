/*
 * Registers a single IEncSource in the service collection, either opened from a root path or
 * supplied ready-made.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Zalvedor.Core.Enc
{
    public static class EncDependencyInjectionExtensions
    {
        /// <summary>
        /// The factory defers FileSource.Open until the first resolution rather than running it at
        /// registration.
        /// </summary>
        public static IServiceCollection UseEnc(this IServiceCollection serviceCollection, string encRoot) =>
            serviceCollection.AddSingleton<IEncSource>(_ => FileSource.Open(encRoot));

        public static IServiceCollection UseEnc(this IServiceCollection serviceCollection, IEncSource source) =>
            serviceCollection.AddSingleton(_ => source);
    }
}

/*
 * Exposes one static enumerator, settable across the assembly, that yields lists of pixel points.
 */
namespace App {
	using System.Collections.Generic;
	using Zalvedor.Core.Geo.GeoPix;

	internal sealed class PixelPathSource {
		internal static IEnumerator<IList<PixelPoint>> PixelPointListEnumerator;
	}
}

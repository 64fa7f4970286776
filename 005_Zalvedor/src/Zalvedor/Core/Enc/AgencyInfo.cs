/*
 * Holds an agency's numeric code and names, and adds helpers that let any sounding coordinate
 * sequence be treated as a list of parts. A composite geometry yields its own parts, and anything
 * else counts as a single part.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc {
	public class AgencyInfo : IAgencyInfo {
		public AgencyInfo(ushort code, string countryCode, string agencyCode, string countryName, string agencyName) {
			Code = code;
			// The agencyCode argument is stored as Bigram.
			Bigram = agencyCode;
			CountryName = countryName;
			CountryCode = countryCode;
			Name = agencyName;
		}

		public ushort Code { get; private set; }

		public string Bigram { get; private set; }

		public string CountryName { get; private set; }

		public string CountryCode { get; private set; }

		public string Name { get; private set; }
	}

	public static class SoundingExtensions {
		public static IEnumerable<ICoordinates<SoundingPoint>> EnumerateVIs(this ICoordinates<SoundingPoint> soundings) {
			return soundings is ISoundingGeometry geom ? geom.EnumerateVIs() : new[] { soundings };
		}

		public static int VICount(this ICoordinates<SoundingPoint> soundings) {
			return soundings is ISoundingGeometry geom ? geom.VICount : 1;
		}
	}
}

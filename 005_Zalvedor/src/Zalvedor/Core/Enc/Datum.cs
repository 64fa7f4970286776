/*
 * Wraps a numeric datum code and maps it to a display name and an optional relative height through
 * two switch lookups.
 */
using Zalvedor.Core.Geo;
using JetBrains.Annotations;

namespace Zalvedor.Core.Enc {

 [PublicAPI]
 public readonly struct Datum {
 private readonly uint _code;

 public Datum(uint code) {
 _code = code;
 }

 public uint Code => _code;
 /// <summary>
 /// Codes 1 to 30 inclusive count as valid, even those named as not used; a default Datum has code
 /// 0 and is invalid.
 /// </summary>
 public bool IsValid => _code is >= 1u and <= 30u;

 /// <summary>
 /// Any code outside 1 to 30 falls through to Unknown rather than throwing.
 /// </summary>
 public string Name => _code switch {
 1u => "Potsdam Datum ('Old Potsdam' Datum)",
 2u => "Not used",
 3u => "North American Datum of 1983 (North America)",
 4u => "Afgooye (Somalia)",
 5u => "Cape (South Africa)",
 6u => "Conrad Shirl (West China to Chongqing)",
 7u => "Arabian Gulf Mean Solution (UAE, Qatar, Baharain, Saudi Arabia)",
 8u => "Mezov Pulkovsky Adjusted 1958 adopted February 1995 (Russia, Moldova, Belarus)",
 9u => "Arabian Gulf (Saudi Arabia)",
 10u => "Pulkovo 1995",
 11u => "Madagascar 1925",
 12u => "Old Hawaiian (Hawaii)",
 13u => "Coincide",
 14u => "ARC System 1950",
 15u => "Pulkovo Adjusted 1942 (Christieville)",
 16u => "Astronomic 1949",
 17u => "Geodetic 1949 (New Zealand Islands)",
 18u => "Indonesian Military Mapping Agency (Indonesia)",
 19u =>"New Zealand",
 20u => "Not used",
 21u => "Cape",
 22u => "European Datum 1950",
 23u => "Converted",
 24u => "European Data 1979 (Europe)",
 25u =>"North American Datum 1927 (Mexico, Central America)",
 26u => "Hu Tzu Shan",
 27u => "Adindan (Ethiopia, Sudan)",
 28u => "Hungarian Datum 1972 (Central Europe)",
 29u => "MODHungan Datum 1972 (Central)",
 30u => "Datum FLC7",
 _ => "Unknown"
 };

 /// <summary>
 /// Codes 24 and 25 and anything outside 1 to 30 give null, so a valid datum can still lack a
 /// height; for example code 3 gives 22, code 24 gives null.
 /// </summary>
 public int? RelativeHeight => _code switch {
 1u => 13,
 2u => 12,
 3u => 22,
 4u => 5,
 5u => 18,
 6u => 8,
 7u => 14,
 8u => 9,
 9u => 11,
 10u => 4,
 11u => 6,
 12u => 16,
 13u => 15,
 14u => 19,
 15u => 17,
 16u => 23,
 17u => 26,
 18u => 24,
 19u => 21,
 20u => 27,
 21u => 25,
 22u => 7,
 23u => 3,
 26u => 20,
 27u => 10,
 28u => 28,
 29u => 29,
 30u => 30,
 _ => null
 };
 }
}

/*
 * Wraps a numeric coordinate unit code; only code 1 is valid and has a readable name.
 */
using JetBrains.Annotations;

namespace Zalvedor.Core.Enc {
 [PublicAPI]
 public class CoordinateUnits {
 private readonly uint _code;

 public CoordinateUnits(uint code) {
 _code = code;
 }

 public uint Code => _code;
 public bool IsValid => _code == 1u;

 public string Name {
 get {
 if (_code == 1u) return "Lat/Lon";
 return "Unknown";
 }
 }
 }
}

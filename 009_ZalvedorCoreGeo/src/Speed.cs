using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// A speed held in metres per second.
    /// </summary>
    public struct Speed : IEquatable<Speed>
    {
        public enum Units
        {
            MetresPerSecond,
            Knots,
            KilometersPerHour,
            MilesPerHour,
            Knot = Knots,
            Kts = Knots,
            KPH = KilometersPerHour
        }

        private double _metresPerSecond;

        public Speed(double value, Units u)
        {
            _metresPerSecond = value * MetresPerSecondPer(u);
        }

        public static double MetresPerSecondPer(Units u)
        {
            switch (u)
            {
                case Units.MetresPerSecond: return 1;
                case Units.Knots: return Distance.MetresPerNauticalMile / 3600;
                case Units.KilometersPerHour: return 1000.0 / 3600;
                case Units.MilesPerHour: return Distance.MetresPerMile / 3600;
                default: throw new ArgumentOutOfRangeException(nameof(u), u, null);
            }
        }

        /// <summary>
        /// The speed in metres per second.
        /// </summary>
        public double Value => _metresPerSecond;

        public double Convert(Units u) => _metresPerSecond / MetresPerSecondPer(u);
        public double In(Units u) => Convert(u);
        public double ConvertTo(Units u) => Convert(u);
        public double GetValueInUnits(Units u) => Convert(u);

        public bool Equals(Speed other) => _metresPerSecond == other._metresPerSecond;
        public override bool Equals(object obj) => obj is Speed s && Equals(s);
        public override int GetHashCode() => _metresPerSecond.GetHashCode();
    }
}

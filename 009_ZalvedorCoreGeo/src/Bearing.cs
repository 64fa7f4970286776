using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// A direction held in degrees clockwise from north.
    /// </summary>
    public struct Bearing : IEquatable<Bearing>
    {
        private double _deg;

        public Bearing(double value, AngleUnits u)
        {
            _deg = ConvertAngle.ToDeg(u, value);
        }

        public static Bearing Zero => new Bearing(0, AngleUnits.Degs);

        public double Degrees => _deg;

        public static Bearing operator +(Bearing a, Bearing b) => new Bearing(a._deg + b._deg, AngleUnits.Degs);
        public static Bearing operator -(Bearing a, Bearing b) => new Bearing(a._deg - b._deg, AngleUnits.Degs);

        public bool Equals(Bearing other) => _deg == other._deg;
        public override bool Equals(object obj) => obj is Bearing b && Equals(b);
        public override int GetHashCode() => _deg.GetHashCode();
        public static bool operator ==(Bearing a, Bearing b) => a.Equals(b);
        public static bool operator !=(Bearing a, Bearing b) => a.Equals(b) == false;

        public override string ToString() => _deg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "°";
    }
}

using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// An angle held in degrees. NaN marks an invalid angle. The static unit values
    /// (<see cref="Degree"/>, <see cref="Minute"/>, <see cref="Second"/>, <see cref="Radian"/>)
    /// are angles too, so <c>30 * Angle.Minute</c> is half a degree.
    /// </summary>
    public struct Angle : IEquatable<Angle>, IComparable<Angle>
    {
        private double _deg;

        public Angle(double deg)
        {
            _deg = deg;
        }

        public Angle(double value, AngleUnits u)
        {
            _deg = ConvertAngle.ToDeg(u, value);
        }

        public Angle(double value, Angle unit)
        {
            _deg = value * unit._deg;
        }

        public static Angle Invalid => new Angle(double.NaN);
        public static Angle Zero => new Angle(0);
        public static Angle Degree => new Angle(1);
        public static Angle Minute => new Angle(1.0 / 60);
        public static Angle Second => new Angle(1.0 / 3600);
        public static Angle Radian => new Angle(180 / Math.PI);

        public static Angle FromDegree(double deg) => new Angle(deg);
        public static Angle FromMinute(double minutes) => new Angle(minutes, AngleUnits.Mins);

        /// <summary>
        /// The angle in degrees.
        /// </summary>
        public double Value => _deg;
        public double Degrees => _deg;
        public double Rad => ConvertAngle.ToRad(_deg);
        public double Sin => Math.Sin(Rad);
        public double Cos => Math.Cos(Rad);
        public double Tan => Math.Tan(Rad);

        public bool IsValid => double.IsNaN(_deg) == false;

        public void Invalidate() => _deg = double.NaN;

        public double Convert(AngleUnits u) => ConvertAngle.FromDeg(u, _deg);
        public double deg() => _deg;
        public double ToDouble() => _deg;

        public Angle Multiply(double factor) => new Angle(_deg * factor);
        public Angle Add(Angle other) => new Angle(_deg + other._deg);

        public static Angle operator +(Angle a, Angle b) => new Angle(a._deg + b._deg);
        public static Angle operator -(Angle a, Angle b) => new Angle(a._deg - b._deg);
        public static Angle operator -(Angle a) => new Angle(-a._deg);
        public static Angle operator *(Angle a, double factor) => new Angle(a._deg * factor);
        public static Angle operator *(double factor, Angle a) => new Angle(a._deg * factor);
        public static Angle operator /(Angle a, double divisor) => new Angle(a._deg / divisor);
        public static bool operator ==(Angle a, Angle b) => a.Equals(b);
        public static bool operator !=(Angle a, Angle b) => a.Equals(b) == false;
        public static bool operator <(Angle a, Angle b) => a._deg < b._deg;
        public static bool operator >(Angle a, Angle b) => a._deg > b._deg;
        public static bool operator <=(Angle a, Angle b) => a._deg <= b._deg;
        public static bool operator >=(Angle a, Angle b) => a._deg >= b._deg;

        /// <summary>
        /// Invalid angles are equal to each other.
        /// </summary>
        public bool Equals(Angle other) => _deg == other._deg || (IsValid == false && other.IsValid == false);
        public override bool Equals(object obj) => obj is Angle a && Equals(a);
        public override int GetHashCode() => _deg.GetHashCode();
        public int CompareTo(Angle other) => _deg.CompareTo(other._deg);

        public override string ToString() => _deg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "°";
    }
}

using System;
using System.Globalization;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// A length held in metres. NaN marks an invalid distance. The static unit values
    /// (<see cref="Metre"/>, <see cref="NauticalMile"/>, <see cref="Millimetre"/>) are distances
    /// too, so <c>2 * Distance.NauticalMile</c> is 3704 m.
    /// </summary>
    public struct Distance : IEquatable<Distance>, IComparable<Distance>
    {
        public enum Units
        {
            Metre,
            NauticalMiles,
            Miles,
            Kilometres,
            Feet,
            Yards,
            Millimetres
        }

        public const double MetresPerNauticalMile = 1852;
        public const double MetresPerMile = 1609.344;
        public const double MetresPerYard = 0.9144;
        public const double MetresPerFoot = 0.3048;

        private double _metres;

        public Distance(double metres)
        {
            _metres = metres;
        }

        public Distance(double value, Units u)
        {
            _metres = value * MetresPer(u);
        }

        public Distance(double value, Distance unit)
        {
            _metres = value * unit._metres;
        }

        public static Distance Zero => new Distance(0);
        public static Distance Invalid => new Distance(double.NaN);
        public static Distance Metre => new Distance(1);
        public static Distance NauticalMile => new Distance(MetresPerNauticalMile);
        public static Distance Millimetre => new Distance(0.001);

        public static Distance FromMetres(double metres) => new Distance(metres);
        public static Distance FromYards(double yards) => new Distance(yards, Units.Yards);
        public static Distance Build(double metres) => new Distance(metres);

        public static double MetresPer(Units u)
        {
            switch (u)
            {
                case Units.Metre: return 1;
                case Units.NauticalMiles: return MetresPerNauticalMile;
                case Units.Miles: return MetresPerMile;
                case Units.Kilometres: return 1000;
                case Units.Feet: return MetresPerFoot;
                case Units.Yards: return MetresPerYard;
                case Units.Millimetres: return 0.001;
                default: throw new ArgumentOutOfRangeException(nameof(u), u, null);
            }
        }

        /// <summary>
        /// The distance in metres.
        /// </summary>
        public double Value => _metres;
        public double Meters => _metres;
        public double Yards => _metres / MetresPerYard;

        /// <summary>
        /// The distance as an arc of a great circle, one nautical mile being one minute of arc.
        /// </summary>
        public double ToRadians => ConvertAngle.ToRad(_metres / MetresPerNauticalMile / 60);

        public bool IsValid => double.IsNaN(_metres) == false;

        public Distance Abs() => new Distance(Math.Abs(_metres));

        public void Set(double value, Units u) => _metres = value * MetresPer(u);

        public double Convert(Units u) => _metres / MetresPer(u);
        public double In(Units u) => Convert(u);
        public double ValueIn(Units u) => Convert(u);

        /// <summary>
        /// The value in <paramref name="u"/> written with <paramref name="format"/>, then the unit
        /// symbol, e.g. "1.5 mi".
        /// </summary>
        public string DisplayString(Units u, string format, IFormatProvider formatProvider) =>
            Convert(u).ToString(format, formatProvider) + " " + Symbol(u);

        public static string Symbol(Units u)
        {
            switch (u)
            {
                case Units.Metre: return "m";
                case Units.NauticalMiles: return "NM";
                case Units.Miles: return "mi";
                case Units.Kilometres: return "km";
                case Units.Feet: return "ft";
                case Units.Yards: return "yd";
                case Units.Millimetres: return "mm";
                default: return string.Empty;
            }
        }

        public static Distance operator +(Distance a, Distance b) => new Distance(a._metres + b._metres);
        public static Distance operator -(Distance a, Distance b) => new Distance(a._metres - b._metres);
        public static Distance operator -(Distance a) => new Distance(-a._metres);
        public static Distance operator *(Distance a, double factor) => new Distance(a._metres * factor);
        public static Distance operator *(double factor, Distance a) => new Distance(a._metres * factor);
        public static Distance operator /(Distance a, double divisor) => new Distance(a._metres / divisor);
        public static double operator /(Distance a, Distance b) => a._metres / b._metres;
        public static bool operator ==(Distance a, Distance b) => a.Equals(b);
        public static bool operator !=(Distance a, Distance b) => a.Equals(b) == false;
        public static bool operator <(Distance a, Distance b) => a._metres < b._metres;
        public static bool operator >(Distance a, Distance b) => a._metres > b._metres;
        public static bool operator <=(Distance a, Distance b) => a._metres <= b._metres;
        public static bool operator >=(Distance a, Distance b) => a._metres >= b._metres;

        /// <summary>
        /// Invalid distances are equal to each other.
        /// </summary>
        public bool Equals(Distance other) => _metres == other._metres || (IsValid == false && other.IsValid == false);
        public override bool Equals(object obj) => obj is Distance d && Equals(d);
        public override int GetHashCode() => _metres.GetHashCode();
        public int CompareTo(Distance other) => _metres.CompareTo(other._metres);

        public override string ToString() => _metres.ToString(CultureInfo.InvariantCulture) + " m";
    }
}

using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Three doubles, e.g. a cartesian position.
    /// </summary>
    public struct Vector3D : IVector3D<double>
    {
        private double _x, _y, _z;

        public Vector3D(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public double X => _x;
        public double Y => _y;
        public double Z => _z;
        public double Length => Math.Sqrt(_x * _x + _y * _y + _z * _z);
        public double[] Components => new[] { _x, _y, _z };

        public override string ToString() => string.Concat("(", _x.ToString(), ", ", _y.ToString(), ", ", _z.ToString(), ")");
    }
}

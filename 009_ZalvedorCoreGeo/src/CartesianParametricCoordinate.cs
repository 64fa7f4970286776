using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Point on the unit sphere of the parametric latitude: x² + y² + z² = 1. NaN components
    /// mark an invalid coordinate.
    /// </summary>
    public struct CartesianParametricCoordinate : IVector3D<double>
    {
        public enum NormalisationType
        {
            None,
            Unit
        }

        private double _x, _y, _z;

        public CartesianParametricCoordinate(double x, double y, double z)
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

        public bool IsValid => double.IsNaN(_x) == false;

        public void Invalidate() => _x = _y = _z = double.NaN;
    }
}

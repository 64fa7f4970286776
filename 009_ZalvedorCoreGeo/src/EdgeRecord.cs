namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// A geodetic position carried beside <see cref="SPoint"/> items; gives back its compact form.
    /// </summary>
    public readonly struct EdgeRecord
    {
        private readonly GeoPoint _point;

        public EdgeRecord(GeoPoint point)
        {
            _point = point;
        }

        public GeoPoint Point => _point;

        public SPoint ToSPoint() => new SPoint(_point);
        public SPoint GetPoint() => ToSPoint();
    }
}

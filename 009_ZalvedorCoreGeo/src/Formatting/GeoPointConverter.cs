using System;
using System.ComponentModel;
using System.Globalization;

namespace Zalvedor.Core.Geo.Formatting
{
    /// <summary>
    /// Converts <see cref="GeoPoint"/> from and to text (invariant signed degrees on the way out).
    /// </summary>
    public sealed class GeoPointConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string text ? GeoPoint.Parse(text, null) : base.ConvertFrom(context, culture, value);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is GeoPoint point
                ? PositionFormat.Invariant.Format(point, CultureInfo.InvariantCulture)
                : base.ConvertTo(context, culture, value, destinationType);
    }
}

/*
 * Exposes a latitude and longitude pair as doubles for position formatting code to read.
 */
namespace Zalvedor.Core.Geo.Formatting
{
    public interface IFormattablePosition
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}

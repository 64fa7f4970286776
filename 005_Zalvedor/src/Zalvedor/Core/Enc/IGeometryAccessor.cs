/*
 * Resolves records to geometry: a feature's area ring, line or sounding coordinates, and an edge
 * from a vector record. An oriented edge can come from any struct spatial pointer, which the
 * generic constraint lets pass without boxing.
 */
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    public interface IGeometryAccessor
    {
        AreaRing GetArea(in FeatureRecord fr);
        Edge GetEdge(in VectorRecord vr);
        OrientedEdge GetEdge<TPointer>(in TPointer ptr) where TPointer : struct, ISpatialPointer;
        LineGeometry GetLine(in FeatureRecord fr);
        ICoordinates<SoundingPoint> GetSounding(in FeatureRecord fr);
    }
}

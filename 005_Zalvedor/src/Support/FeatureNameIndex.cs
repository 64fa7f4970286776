/*
 * Maps spatial record names to the feature names attached to them, so callers can ask which
 * features share a spatial record. FeaturesOf returns the list stored for a VI, VC or VE name,
 * while SpatialRelations gives one set per spatial pointer of a feature record, leaving out that
 * record's own feature name.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Structures;
namespace Support
{
internal partial class FeatureNameIndex
{
private Dictionary<Name,List<FeatureName>> map;
public FeatureNameIndex(int capacity)
{
map = new Dictionary<Name,List<FeatureName>>( capacity );
}
public FeatureNameIndex(FeatureNameIndex copyFrom)
{
var subject = copyFrom.map;
// Each list is copied, so adding or removing entries in one index leaves the other index's lists
// unchanged.
map = subject.ToDictionary( kv => kv.Key, kv => new List<FeatureName>( kv.Value ) );
}
private List<FeatureName> getFeatureNameListForSpatialName( Name spatialName )
{
List<FeatureName> list;
if ( !map.TryGetValue( spatialName, out list ) )
map[spatialName] = list = new List<FeatureName>();
return list;
}
private List<FeatureName> getFeatureNameList( Name spatialName )
{
List<FeatureName> list;
if ( !map.TryGetValue( spatialName, out list ) )
return null;
return list;
}
internal IEnumerable<FeatureName> FeaturesOf( Name name )
{
switch ( name.RecordType )
{
case RecordType.VI:
case RecordType.VC:
case RecordType.VE:
var list = getFeatureNameList( name );
// A spatial name with no entry gives an empty sequence instead of throwing.
if ( list == null )
break;
foreach ( var featureName in list )
{
yield return featureName;
}
break;
default:
throw new InvalidOperationException($"Can only expand linkage from 2D or 3D Spatial Addresses. An instance of { name.RecordType} was provided.");
}
}
internal IEnumerable<FeatureName> RelatedFeatures( in FeatureRecord fr )
{
var set = new HashSet<FeatureName>();
mergeSet( in fr, set );
// The record's own feature is removed so it is never reported as related to itself.
set.Remove( new FeatureName( fr.Name ) );
return set;
}
internal IEnumerable<(SpatialPtr, IEnumerable<FeatureName>)> SpatialRelations( in FeatureRecord fr )
{
return SpatialRelations( fr.Name, fr.SpatialPointers );
}
private IEnumerable<(SpatialPtr,IEnumerable<FeatureName>)> SpatialRelations( Name carrierName, IReadOnlyList<SpatialPtr> spatialPointers )
{
var mySelf = new FeatureName( carrierName );
foreach ( var sp in spatialPointers )
{
var set = new HashSet<FeatureName>();
var list = getFeatureNameList( sp.TargetName );
// A pointer whose target has no entry still yields a pair, with an empty set.
if ( list != null )
{
foreach ( var fn in list )
set.Add( fn );
set.Remove( mySelf );
}
yield return (sp, set );
}
}
internal FeatureName ReadFeatureName( in FeatureRecord featureRecord )
{
throw new InvalidOperationException();
}
internal void Clear()
{
map.Clear();
}
}
}

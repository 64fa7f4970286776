/*
 * Binds an S-57 record store to a product specification and caches cell-level metadata read from
 * its meta features. The constructor chain resolves the specification, either through the default
 * locator or a given one keyed by the store's identification, then validates and runs Init once.
 * Most record, vector and geometry queries pass straight through to the store. Topology queries go
 * to a feature topology that is built lazily on first use. CreateTopology can be overridden or
 * Topology assigned to supply a different implementation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalvedor.Core.Enc.ProductSpecifications;
using Zalvedor.Core.Geo;

namespace Zalvedor.Core.Enc
{
	public abstract class CellBase : ICell, IS57DataSet, IS57RecordStore, IS57VectorStore, IS57FeatureStore, IGeometryAccessor, IFeatureTopology
	{
		private	CylRect                     _boundingBox;
		private	CellIdentity                _identity;
		private readonly IS57ProductSpecification _prodSpec;
		private readonly S57Store _ds;
		/// <summary>
		/// Stays null until the Topology getter first runs.
		/// </summary>
		private	IFeatureTopology            _topo;
		/// <summary>
		/// Filled by Init from M_CSCL meta features, each area paired with its CSCALE attribute as
		/// an unsigned 32-bit scale.
		/// </summary>
		private	List<CompilationScaleArea>  _compAreas = new List<CompilationScaleArea>();
		private	List<CoverageArea>          _cvgAreas  = new List<CoverageArea>();

		protected CellBase(S57Store store) : this(ProductSpecificationLocator.Default, store)
		{ }

		/// <summary>
		/// The locator picks the specification from the store's identification record, so this
		/// overload reads the store before the null check in the main constructor.
		/// </summary>
		protected CellBase(IProductSpecificationLocator locator, S57Store store) : this(locator.GetProductSpecification(store.Identification), store) { }

		/// <summary>
		/// Throws ArgumentNullException for a null store and ProductSpecificationException for a
		/// null specification, then fills the cached metadata.
		/// </summary>
		protected CellBase(IS57ProductSpecification prSp, S57Store dataSet)
		{
			if (dataSet == null)
			{
				throw new ArgumentNullException(nameof(dataSet), "dataSet is null");
			}
			if (prSp == null)
			{
				throw new ProductSpecificationException("Product specification is null");
			}
			_ds     = dataSet;
			_prodSpec = prSp;
			Init();
		}

		public CellIdentity Identity
		{
			get => _identity;
			private set => _identity = value;
		}

		public CylRect BoundingBox => _boundingBox;

		public IReadOnlyList<CoverageArea> Coverages => _cvgAreas;
	

		private void Init()
		{
			// Both lists and the box are reset first, so a repeated Init call does not duplicate
			// areas.
			_compAreas.Clear();
			_cvgAreas.Clear();
			_boundingBox = CylRect.Empty;
			// The cell name is the first eight characters of DataSetName, so a shorter name makes
			// Substring throw ArgumentOutOfRangeException. Edition and update are narrowed to int.
			Identity = new CellIdentity(_ds.State.DataSetName.Substring(0, 8), (int) _ds.State.EditionNumber, (int) _ds.State.UpdateNumber);

			// Only M_CSCL and M_COVR meta features are used; the switch skips any other object
			// code.
			foreach (var feat in GetMetaFeatures())
			{
				switch (feat.ObjectCode)
				{
					case ObjectCode.M_CSCL:
						{
							var area = GetArea(feat);
							_compAreas.Add(new CompilationScaleArea(area, feat.GetAttribute(AttributeCode.CSCALE).GetValueAsUInt32()));
							break;
						}
					case ObjectCode.M_COVR:
						{
							var area = GetArea(feat);
							// The coverage flag is true only when the CATCOV attribute text is
							// exactly "1".
							var cvga = new CoverageArea(area, feat.GetAttribute(AttributeCode.CATCOV).Value == "1");
							_cvgAreas.Add(cvga);
							// The bounding box is built only from coverage areas, starting at
							// CylRect.Empty, so a cell with no M_COVR keeps the empty box.
							CylRect.UnionWith(ref _boundingBox, cvga.Area.BoundingBox);
							break;
						}
				}
			}
		}

		public Structures.DataSetParameters Parameters => _ds.Parameters;

		protected virtual IFeatureTopology CreateTopology()
		{
			return new NaiveFeatureTopology(_ds);
		}

		public Structures.DataSetIdentification Identification => _ds.Identification;

		public Structures.DataSetIdentification BaseIdentification => _ds.BaseIdentification;

		public Structures.DSSIField StructureInfo => _ds.StructureInfo;

		public int VectorEdgeCount => _ds.VectorEdgeCount;

		public int ConnectedVectorCount => _ds.ConnectedVectorCount;

		public int IsolatedVectorCount => _ds.IsolatedVectorCount;

		public int FeatureCount => _ds.FeatureCount;

		/// <summary>
		/// Falls back to the enum default when the store has no base DSID.
		/// </summary>
		public IntendedUsage IntendedUsage => _ds.State.BaseDSID?.IntendedUsage ?? default(IntendedUsage);

		public long CompilationScale => _ds.State.CompilationScale;

		public IS57ProductSpecification ProductSpecification => _prodSpec;

		public S57Store DataSet => _ds;

		public IEnumerable<FeatureName> GetColocatedFeatures(in FeatureRecord feature) => _ds.GetColocatedFeatures(in feature);

		public ref FeatureRecord GetFeature(Structures.Name name) => ref _ds.GetFeature(name);

		public ref FeatureRecord GetFeature(Structures.LongName name) => ref _ds.GetFeature(name);

		public ref VectorRecord GetVector(Structures.Name name) => ref _ds.GetVector(name);

		public IEnumerable<FeatureRecord> GetFeatures() => _ds.GetFeatures();
		public IEnumerable<FeatureName> GetFeaturesAtVector(Structures.Name vectorName) => _ds.GetFeaturesAtVector(vectorName);
		public IEnumerable<FeatureRecord> GetMetaFeatures() => _ds.GetMetaFeatures();

		/// <summary>
		/// The first get builds the topology through CreateTopology and caches it. Assigning null
		/// makes the next get build a new one.
		/// </summary>
		protected IFeatureTopology Topology
		{
			get => _topo ?? (_topo = CreateTopology());
			set => _topo = value;
		}

		/// <summary>
		/// Gives the same result as GetUnderlyingGroup1FeatureOfPoint; both call the topology.
		/// </summary>
		public FeatureName GetUnderlyingGroup1Feature(in FeatureRecord feature)
		{
			return Topology.GetUnderlyingGroup1FeatureOfPoint(feature);
		}

		public IEnumerable<VectorRecord> GetVectors() => _ds.GetVectors();
		public IEnumerable<FeatureRecord> GetSkinOfEarthFeatures() => _ds.GetSkinOfEarthFeatures();
		public AreaRing GetArea(in FeatureRecord fr) => _ds.GetArea(fr);
		public Edge GetEdge(in VectorRecord vr) => _ds.GetEdge(vr);
		public OrientedEdge GetEdge<TPointer>(in TPointer ptr) where TPointer : struct, ISpatialPointer => _ds.GetEdge(ptr);
		public LineGeometry GetLine(in FeatureRecord fr) => _ds.GetLine(fr);
		public ICoordinates<SoundingPoint> GetSounding(in FeatureRecord fr) => _ds.GetSounding(fr);

		public FeatureName GetUnderlyingGroup1FeatureOfPoint(in FeatureRecord feature) => Topology.GetUnderlyingGroup1FeatureOfPoint(in feature);
		public IEnumerable<FeatureName> GetUnderlyingGroup1Features(in FeatureRecord feature) => Topology.GetUnderlyingGroup1Features(in feature);
		/// <summary>
		/// These explicit interface members forward to the public ones, so calls through an
		/// interface or through the class give the same result.
		/// </summary>
		IEnumerable<FeatureName> IS57DataSet.GetColocatedFeatures(in FeatureRecord feature) => GetColocatedFeatures(in feature);
		AreaRing IGeometryAccessor.GetArea(in FeatureRecord fr) => GetArea(in fr);
		Edge IGeometryAccessor.GetEdge(in VectorRecord vr) => GetEdge(in vr);
		OrientedEdge IGeometryAccessor.GetEdge<TPointer>(in TPointer ptr) => GetEdge<TPointer>(in ptr);
		LineGeometry IGeometryAccessor.GetLine(in FeatureRecord fr) => GetLine(in fr);
		ICoordinates<SoundingPoint> IGeometryAccessor.GetSounding(in FeatureRecord fr) => GetSounding(in fr);
		FeatureName IFeatureTopology.GetUnderlyingGroup1FeatureOfPoint(in FeatureRecord feature) => GetUnderlyingGroup1FeatureOfPoint(in feature);
		IEnumerable<FeatureName> IFeatureTopology.GetUnderlyingGroup1Features(in FeatureRecord feature) => GetUnderlyingGroup1Features(in feature);
	}
}

/*
 * S57Store holds one S-57 dataset in memory: feature records, vector records and the dataset
 * header state, exposed through several read and edit interfaces. Features are stored in a
 * FeatureCollection and, in step with it, in a FeatureNameIndex. Vectors are split by record type
 * into three RecordSets (VI, VC, VE). Geometry requests are passed to a GeometryBuilder that was
 * given the store itself, so it reads records back through it. Update runs RecordUpdater.Load on
 * this store and then clears the geometry cache of the store that Load returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalvedor.Core.Enc.Iso8211;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
	public class S57Store
	: IS57DataSet, IS57RecordStore, IS57VectorStore, IS57FeatureStore, IGeometryAccessor
	{
		/// <summary>
		/// Held by value and only replaced as a whole through ReplaceState, so reading State gives
		/// a copy and changing that copy does not change the store.
		/// </summary>
		internal DataSetState currentState;
		
		internal Support.FeatureCollection Features;
		
		internal Support.RecordSet<VectorRecord> IsolatedVectors;
		
		internal Support.RecordSet<VectorRecord> ConnectedVectors;
		
		internal Support.RecordSet<VectorRecord> EdgeVectors;
		
		/// <summary>
		/// Kept in step with Features by InsertFeature, ReplaceFeature and RemoveFeature;
		/// GetColocatedFeatures and GetFeaturesAtVector read from it.
		/// </summary>
		Support.FeatureNameIndex featureIndex;
		
		Support.GeometryBuilder geometryBuilder;
		
		public S57Store()
		{
			this.Features = new Support.FeatureCollection();
			
			this.IsolatedVectors = new Support.RecordSet<VectorRecord>(RecordType.VI);
			this.ConnectedVectors = new Support.RecordSet<VectorRecord>(RecordType.VC);
			this.EdgeVectors = new Support.RecordSet<VectorRecord>(RecordType.VE);
			
			this.featureIndex = new Support.FeatureNameIndex(1000);
			
			// Receives this store so it can fetch records through it; it is created after the
			// record sets are assigned.
			this.geometryBuilder = new Support.GeometryBuilder(this);
		}
		
		internal DataSetState State
		{
			get
			{
				return this.currentState;
			}
		}
		
		public CellVersion Version
		{
			get
			{
			    // The edition comes from the base DSID and the update number from the update DSID,
			    // each 0 when its record is null; e.g. base edition 3 with no update gives (3, 0).
			    return new CellVersion((int)State.EditionNumber,
			                           (int)State.UpdateNumber);
			}
		}
		
		public string DataSetName
		{
			get
			{
			    // The update DSID's name wins over the base one; the result is null when neither
			    // record is present.
			    return (currentState.UpdateDSID
			        ?? currentState.BaseDSID)?.DataSetName;
			}
		}
		
		public string Title
		{
			get
			{
				// Falls back from the update comment to the base comment and then to the DSPM
				// comment, which is read without a null check.
				return currentState.UpdateDSID?.Comment
					?? currentState.BaseDSID?.Comment
					?? currentState.DSPM.Comment;
			}
		}
		
		
		/// <summary>
		/// The transform receives a copy of the current state, and whatever it returns becomes the
		/// new state.
		/// </summary>
		internal void ReplaceState(Func<DataSetState, DataSetState> transform)
		{
			this.currentState
			    = transform(this.State);
		}
		
		
		public IEnumerable<FeatureRecord> GetFeatures()
		{
			return this.Features;
		}
		
		public int FeatureCount
		{
			get { return this.Features.Count; }
		}
		
		public IEnumerable<FeatureRecord> GetMetaFeatures()
		{
		    return this.Features.MetaFeatures();
		}
		
	    /// <summary>
	    /// Returns a reference to the stored slot, so a caller that writes through it changes the
	    /// record in the collection directly.
	    /// </summary>
	    public ref FeatureRecord GetFeature(LongName name)
	    {
	        return ref this.Features[name];
	    }

	    public ref FeatureRecord GetFeature(Name name)
	    {
	        return ref this.Features[name];
	    }

	    public ref VectorRecord GetVector(Name name)
	    {
	        // The set is chosen from the record type carried in the name.
	        return ref this.GetVectorSet(name)[name];
	    }
		
		
		public IEnumerable<VectorRecord> GetVectors()
		{
			// Yields isolated, then connected, then edge vectors, lazily as the caller enumerates.
			foreach (var rt in new [] { RecordType.VI, RecordType.VC, RecordType.VE })
			{
			    foreach (var recordOfRt in this.GetVectorSet(rt))
			    {
			        yield return recordOfRt;
			    }
			}
		}
		
		public IEnumerable<VectorRecord> GetVectors(RecordType recordType)
		{
			foreach (var rec in this.GetVectorSet(recordType))
			{
			    yield return rec;
			}
		}
		
		public int VectorEdgeCount
		{
			get { return this.EdgeVectors.Count; }
		}
		
		public int ConnectedVectorCount
		{
		    get { return this.ConnectedVectors.Count; }
		}
		
		public int IsolatedVectorCount
		{
		    get { return this.IsolatedVectors.Count; }
		}
		
		public DataSetParameters Parameters
		{
		    get { return this.currentState.DSPM; }
		}
		
		/// <summary>
		/// Same preference as DataSetName: the update record if there is one, otherwise the base
		/// record.
		/// </summary>
		public DataSetIdentification Identification
		{
		    get
		    {
			    var u = this.currentState.UpdateDSID;
			    if (u != null) { return u; }
			    else           { return this.currentState.BaseDSID; }
		    }
		}
		
		public DSSIField StructureInfo
		{
		    get { return this.currentState.DSSI; }
		}
		
		public DataSetIdentification BaseIdentification
		{
		    get	{ return this.currentState.BaseDSID; }
		}
		
		
		public void InsertFeature(in FeatureRecord featureRecord)
		{
		    // The collection and the index are changed together; skipping the index step would
		    // leave colocation and per-vector lookups out of date.
		    this.Features.Insert(in featureRecord);
		    this.featureIndex.Insert(in featureRecord);
		}
		
		public void ReplaceFeature(in FeatureRecord featureRecord)
		{
		    // Replace hands back the previous record so its index entries can be removed before
		    // the new record's entries are added.
		    var oldFeatureRecord
		        = this.Features.Replace(in featureRecord);
		    this.featureIndex.Remove(in oldFeatureRecord);
		    this.featureIndex.Insert(in featureRecord);
		}
		
		public FeatureRecord RemoveFeature(Name name)
		{
		    var r = this.Features.Remove(name);
		    // The removed record is both used to drop its index entries and returned to the
		    // caller.
		    this.featureIndex.Remove(in r);
		    return r;
		}
		
		
		private Support.RecordSet<VectorRecord> GetVectorSet(RecordType recordType)
		{
		    switch (recordType)
		    {
		        case RecordType.VI: return this.IsolatedVectors;
		        case RecordType.VC: return this.ConnectedVectors;
		        case RecordType.VE: return this.EdgeVectors;
		        // Only the three vector record types map to a set; any other type throws.
		        default: throw new InvalidOperationException();
		    }
		}
		
		private Support.RecordSet<VectorRecord> GetVectorSet(Name name)
		{
		    return this.GetVectorSet(name.RecordType);
		}
		
		public void InsertVector(in VectorRecord vectorRecord)
		{
		    // The record is keyed by its own name, and the name's record type selects the set.
		    this.GetVectorSet(vectorRecord.Name).Insert(vectorRecord.Name, in vectorRecord);
		}
		
		public void ReplaceVector(in VectorRecord vectorRecord)
		{
		    this.GetVectorSet(vectorRecord.Name).Replace(vectorRecord.Name, in vectorRecord);
		}
		
		public void RemoveVector(Name name)
		{
		    this.GetVectorSet(name).Remove(name);
		}
		
		/// <summary>
		/// Clears every record collection, the index and the geometry cache, but leaves
		/// currentState untouched.
		/// </summary>
		internal void ResetAll()
		{
		    this.Features.Clear();
		    this.IsolatedVectors.Clear();
		    this.ConnectedVectors.Clear();
		    this.EdgeVectors.Clear();
		    this.featureIndex.Clear();
		    // Cleared together with the records so geometry built from the old records is not
		    // returned afterwards.
		    this.ClearGeometryCache();
		}
		
		private void ClearGeometryCache() { 
		    this.geometryBuilder.Clear();
		}
		
		
		public IEnumerable<FeatureName> GetColocatedFeatures(in FeatureRecord feature)
		{
		    return this.featureIndex.RelatedFeatures(in feature);
		}
		
		public IEnumerable<FeatureRecord> GetSkinOfEarthFeatures()
		{
			return this.Features.SkinOfEarthFeatures();
		}
		
		public IEnumerable<FeatureName> GetFeaturesAtVector(Name vectorName)
		{
		    return this.featureIndex.FeaturesOf(vectorName);
		}
		
		
		public S57Store Update(IRecordReader r, IRecordUpdateLogger logger = null)
		{
		    var cl = Support.RecordUpdater.Load(this, r, logger);
		    // Cleared after loading because the loaded updates can change the vectors that cached
		    // geometry was built from.
		    cl.ClearGeometryCache();
		    return cl;
		}
		
		
		internal void SetVectorCapacity(RecordType recordType, int capacity)
		{
			// Reserve capacity so that we don't have to grow the sorted lists a bunch while
			// fetching records
			this.GetVectorSet(recordType)
			    .Reserve(capacity);
		}
		
		internal void SetFeatureCapacity(int capacity)
		{
			// Reserve capacity so that we don't have to grow the sorted lists a bunch while
			// fetching records
			this.Features
			    .Reserve(capacity);
		}
		
	    public AreaRing GetArea(in FeatureRecord fr)
	    {
	    	return this.geometryBuilder.GetArea(in fr);
	    }
		
	    public Edge GetEdge(in VectorRecord vr)
	    {
	    	return this.geometryBuilder.GetEdge(in vr);
	    }
		
	    /// <summary>
	    /// The struct constraint plus in lets any pointer type be passed by reference without
	    /// boxing.
	    /// </summary>
	    public OrientedEdge GetEdge<TPointer>(in TPointer ptr) where TPointer : struct, ISpatialPointer
	    {
	    	return this.geometryBuilder.GetEdge(in ptr);
	    }
		
	    public LineGeometry GetLine(in FeatureRecord fr)
	    {
	    	return this.geometryBuilder.GetLine(in fr);
	    }
		
	    public ICoordinates<SoundingPoint> GetSounding(in FeatureRecord fr)
	    {
	    	return this.geometryBuilder.GetSounding(in fr);
	    }
		
		// Forwarders to internal implementations
		
		IEnumerable<FeatureName> IS57DataSet.GetColocatedFeatures(in FeatureRecord feature)
		{
			// Each explicit interface member calls the matching public method, so both paths give
			// the same result.
			return GetColocatedFeatures(in feature);
		}
		
		AreaRing IGeometryAccessor.GetArea(in FeatureRecord fr)
		{
			return GetArea(in fr);
		}
		
		Edge IGeometryAccessor.GetEdge(in VectorRecord vr)
		{
			return GetEdge(in vr);
		}
		
		OrientedEdge IGeometryAccessor.GetEdge<TPointer>(in TPointer ptr)
		{
			return GetEdge(in ptr);
		}
		
		LineGeometry IGeometryAccessor.GetLine(in FeatureRecord fr)
		{
			return GetLine(in fr);
		}
		
		ICoordinates<SoundingPoint> IGeometryAccessor.GetSounding(in FeatureRecord fr)
		{
			return GetSounding(in fr);
		}
		
		internal struct DataSetState
		{
			DataSetIdentification baseDsid;
			DataSetIdentification updateDsid;
			DSSIField dssi;
			DataSetParameters dspm;

			public uint ScaleFactor
			{
			    // ScaleFactor and both coordinate conversion factors read COMF, while Precision
			    // reads SOMF.
			    get { return this.DSPM.COMF; }
			}
			
			public uint Precision
			{
			    get { return this.DSPM.SOMF; }
			}
			
			public uint CompilationScale
			{
			    get	{ return this.DSPM.CSCL; }
			}

			/// <summary>
			/// X and Y use the same factor, COMF.
			/// </summary>
			public uint CommonPointCoordinateConversionFactorX => this.DSPM.COMF;

			public uint CommonPointCoordinateConversionFactorY => this.DSPM.COMF;
			
			public string DataSetName => (this.UpdateDSID ?? this.BaseDSID)?.DataSetName;

			public string UpdateDataSetName
			{
			    get
			    {
			        var r = this.UpdateDSID;
			        if (r == null) { return null; }
			        return r.DataSetName;
			    }
			}
			
			public string ProductSpecification
			{
			    get
			    {
			        var r = this.UpdateDSID;
			        if (r == null) { return null; }
			        return r.ProductSpecificationDescription;
			    }
			}
			
			public uint UpdateNumber
			{
			    get
			    {
			    	// 0 when there is no update record.
			    	if (this.UpdateDSID != null) { return this.UpdateDSID.UpdateNumber; }
			    	else { return 0; }
			    }
			}
			
			public uint EditionNumber
			{
			    get
			    {
			        if (this.BaseDSID != null) { return this.BaseDSID.EditionNumber; }
			    	else { return 0; }
			    }
			}
			
			public DataSetIdentification BaseDSID
			{
				get { return this.baseDsid; }
				internal set { this.baseDsid = value; }
			}
			
			public DataSetIdentification UpdateDSID
			{
				get { return this.updateDsid; }
				internal set { this.updateDsid = value; }
			}
			
			public DSSIField DSSI
			{
				get { return this.dssi; }
				internal set { this.dssi = value; }
			}
			
			public DataSetParameters DSPM
			{
				get { return this.dspm; }
				internal set { this.dspm = value; }
			}
			
			public bool IsCancelled {
			    get
			    {
			    	// An update record with edition number 0 marks the dataset as cancelled; with
			    	// only a base record, the result is always false.
			    	if (this.UpdateDSID != null) { return this.UpdateDSID.EditionNumber == 0; }
			    	else { return false; }
			    }
			}
		}
	}
}

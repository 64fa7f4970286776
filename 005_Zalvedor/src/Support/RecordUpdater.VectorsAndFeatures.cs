using Zalvedor.Core.Geo;

namespace Support
{
	using Zalvedor.Core.Enc;
	using Zalvedor.Core.Enc.Iso8211;
	using Zalvedor.Core.Enc.Structures;

	internal partial class RecordUpdater
	{
		/// <summary>
		/// Dispatches one data record on its second field (the first is "0001"): DSID with DSSI,
		/// DSPM, VRID or FRID. Any other record throws.
		/// </summary>
		private bool ReadRecord(RecordHandle record)
		{
			if (record.Count < 2)
				throw new Iso8211Exception("Data record without a record identification field");
			var field = record[1];
			if (field.Tag == Tag.DSID)
			{
				ReadDSID(in field);
				for (int i = 2; i < record.Count; ++i)
				{
					var f = record[i];
					if (f.Tag == Tag.DSSI)
						ReadDSSI(in f);
					else
						UnrecognizedField(f.Tag);
				}
			}
			else if (field.Tag == Tag.DSPM)
				ReadDSPM(ref record);
			else if (field.Tag == Tag.VRID)
				ReadVRID(in record);
			else if (field.Tag == Tag.FRID)
				ReadFRID(in record);
			else
				UnrecognizedField(field.Tag);
			return true;
		}

		/// <summary>
		/// Keeps the structure information and reserves room for the record counts it announces.
		/// </summary>
		private void ReadDSSI(in FieldHandle field)
		{
			var dssi = field.As<DSSIField>();
			_store.ReplaceState(state =>
			{
				state.DSSI = dssi;
				return state;
			});
			if (_store.State.UpdateDSID?.ApplicationProfile == ApplicationProfile.ER)
				return;
			_store.SetVectorCapacity(RecordType.VI, (int)dssi.NOIN);
			_store.SetVectorCapacity(RecordType.VC, (int)dssi.ConnectedNodeCount);
			_store.SetVectorCapacity(RecordType.VE, (int)dssi.NOED);
			_store.SetFeatureCapacity((int)(dssi.NOMR + dssi.NOCR + dssi.NOGR + dssi.NOLR));
		}

		private void ReadVRID(in RecordHandle record)
		{
			var vrid = record[1].As<VRIDField>();
			switch (vrid.RUIN)
			{
				case UpdateInstructionType.Insert:
					InsertVectorRecord(in record, in vrid);
					break;
				case UpdateInstructionType.Delete:
					var deleted = _store.GetVector(vrid.Name);
					_store.RemoveVector(vrid.Name);
					_logger?.VectorDeleted(in deleted);
					break;
				case UpdateInstructionType.Modify:
					UpdateVectorRecord(in record, in vrid);
					break;
				default:
					UpdateInstructionOutOfSequence();
					break;
			}
		}

		private void InsertVectorRecord(in RecordHandle record, in VRIDField vrid)
		{
			var attributes = ListBuilder<AttributeField>.New();
			var pointers = ListBuilder<VectorPtr>.New();
			ICoordinates coordinates = null;
			for (int i = 2; i < record.Count; ++i)
			{
				var field = record[i];
				if (field.Tag == Tag.ATTV)
					AddOrModifyAttributes(attributes, in field, false);
				else if (field.Tag == Tag.VRPT)
					ReadSpatialPointers(pointers, in field);
				else if (field.Tag == Tag.SG2D || field.Tag == Tag.SG3D)
				{
					if (_store.State.CommonPointCoordinateConversionFactorX == 0
						|| _store.State.CommonPointCoordinateConversionFactorY == 0)
						VCID_ZERO();
					double resgx = _store.State.CommonPointCoordinateConversionFactorX;
					double resgy = _store.State.CommonPointCoordinateConversionFactorY;
					coordinates = field.Tag == Tag.SG2D
						? (ICoordinates)ReadSpatialCoordinateArray(ref field, resgx, resgy)
						: ReadSpatialSoundingArray(ref field, resgx, resgy);
				}
				else
					UnrecognizedField(field.Tag);
			}
			var vector = new VectorRecord(vrid.Name, vrid.RVER, attributes.ToArray(), pointers.ToArray(), coordinates);
			_store.InsertVector(in vector);
			_logger?.VectorInserted(in vector);
		}

		/// <summary>
		/// Builds a new feature from FOID, attributes and pointers.
		/// </summary>
		private void InsertFeatureRecord(in RecordHandle record, in FRIDField frid)
		{
			LongName longName = default;
			var attributes = ListBuilder<AttributeField>.New();
			var featurePointers = ListBuilder<FeaturePtr>.New();
			var spatialPointers = ListBuilder<SpatialPtr>.New();
			for (int i = 2; i < record.Count; ++i)
			{
				var field = record[i];
				if (field.Tag == Tag.FOID)
					longName = field.As<LongName>();
				else if (field.Tag == Tag.ATTF)
					AddOrModifyAttributes(attributes, in field, false);
				else if (field.Tag == Tag.NATF)
					AddOrModifyAttributes(attributes, in field, _store.State.DSSI.NALL == 2);
				else if (field.Tag == Tag.FFPT)
					ReadFeaturePointers(featurePointers, in field);
				else if (field.Tag == Tag.FSPT)
					ReadSpatialPointers(spatialPointers, in field);
				else
					UnrecognizedField(field.Tag);
			}
			var feature = new FeatureRecord(frid.Name, frid.RVER, frid.PRIM, frid.GRUP, frid.ObjectLabel, longName,
				attributes.ToArray(), featurePointers.ToArray(), spatialPointers.ToArray());
			_store.InsertFeature(in feature);
			_logger?.FeatureInserted(in feature);
		}

		/// <summary>
		/// Applies a modify instruction to a feature: attribute changes, then the pointer updates
		/// under their FFPC and FSPC instructions, then the new version.
		/// </summary>
		private void UpdateFeature(in RecordHandle record, in FRIDField frid)
		{
			var feature = _store.GetFeature(frid.Name);
			var previousFeature = feature;
			CheckVectorVersion(feature.RecordVersion, frid.RVER);
			UpdateInstruction featurePointerUpdate = default, spatialPointerUpdate = default;
			var featurePointers = ListBuilder<FeaturePtr>.New();
			var spatialPointers = ListBuilder<SpatialPtr>.New();
			for (int i = 2; i < record.Count; ++i)
			{
				var field = record[i];
				if (field.Tag == Tag.FOID)
					continue;
				else if (field.Tag == Tag.ATTF || field.Tag == Tag.NATF)
					feature = new FeatureRecord(in feature, UpdateAttributes(feature.Attributes, in field));
				else if (field.Tag == Tag.FFPC)
					featurePointerUpdate = ReadUpdateInstruction(ref field);
				else if (field.Tag == Tag.FFPT)
					ReadFeaturePointers(featurePointers, in field);
				else if (field.Tag == Tag.FSPC)
					spatialPointerUpdate = ReadUpdateInstruction(ref field);
				else if (field.Tag == Tag.FSPT)
					ReadSpatialPointers(spatialPointers, in field);
				else
					UnrecognizedField(field.Tag);
			}
			if (!featurePointerUpdate.IsEmpty)
				feature = new FeatureRecord(in feature, CoalesceArray(feature.FeaturePointers, featurePointerUpdate, featurePointers.ToArray()));
			else
				featurePointers.Free();
			if (!spatialPointerUpdate.IsEmpty)
				feature = new FeatureRecord(in feature, CoalesceArray(feature.SpatialPointers, spatialPointerUpdate, spatialPointers.ToArray()));
			else
				spatialPointers.Free();
			feature = new FeatureRecord(in feature, frid.RVER);
			_store.ReplaceFeature(in feature);
			_logger?.FeatureReplaced(in previousFeature, in feature);
		}

		private static UpdateInstruction ReadUpdateInstruction(ref FieldHandle field) => field.As<UpdateInstruction>();

		private static void ReadSpatialPointers(ListBuilder<VectorPtr> updates, in FieldHandle field)
		{
			var span = field.AsSpan<VRPTField>();
			updates.EnsureCapacity(span.Length);
			foreach (var vp in span)
				updates.Add(new VectorPtr(vp));
		}

		/// <summary>
		/// SG2D holds YCOO, XCOO pairs; dividing by the multiplication factors gives degrees.
		/// </summary>
		private static ICoordinates<SPoint> ReadSpatialCoordinateArray(ref FieldHandle field, double resgx, double resgy)
		{
			var span = field.AsSpan<SG2DField>();
			var points = new SPoint[span.Length];
			for (int i = 0; i < span.Length; ++i)
				points[i] = SPoint.FromDegs(span[i].YCOO / resgy, span[i].XCOO / resgx);
			return Coordinates.Create(points, ComputeExtent(points));
		}

		/// <summary>
		/// SG3D adds the sounding value, divided by the sounding multiplication factor (SOMF).
		/// </summary>
		private ICoordinates<SoundingPoint> ReadSpatialSoundingArray(ref FieldHandle field, double resgx, double resgy)
		{
			var span = field.AsSpan<SG3DField>();
			double somf = _store.State.Precision == 0 ? 1 : _store.State.Precision;
			var points = new SoundingPoint[span.Length];
			for (int i = 0; i < span.Length; ++i)
				points[i] = SoundingPoint.FromDegs(span[i].YCOO / resgy, span[i].XCOO / resgx, span[i].Elevation / somf);
			return Coordinates.Create(points, ComputeExtent(points));
		}
	}
}

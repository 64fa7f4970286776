/*
 * Applies a stream of ISO 8211 S-57 records to an S57Store, one record at a time, either as a base
 * data set or as an update to what the store already holds. The reader feeds each record back
 * through a callback, and the DSID record decides whether the store is reset or checked for
 * sequence. Feature and vector records are then inserted, deleted or modified in place. Vector
 * modifications copy the record step by step into new VectorRecord values, apply attribute,
 * pointer and coordinate edits, and write the result back with its next record version.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Support
{
	using Zalvedor.Core.Enc;
	using Zalvedor.Core.Enc.Iso8211;
	using Zalvedor.Core.Enc.Structures;

	internal partial class RecordUpdater
	{
		/// <summary>
		/// Builds a one-shot updater over the given store, pushes every record from the reader
		/// through it, and returns the same store it was given.
		/// </summary>
		internal static S57Store Load(S57Store store, IRecordReader reader, IRecordUpdateLogger logger = null)
		{
			var reading = new RecordUpdater(store, logger);
			reading.ReadRecords(reader);
			return reading.Store;
		}
		/// <summary>
		/// An attribute value made of this single character means the update removes the attribute
		/// instead of setting it.
		/// </summary>
		private const int attrDeleteMarker = 0x7F; // del

		private readonly S57Store _store;
		private readonly IRecordUpdateLogger _logger;
		private RecordUpdater(S57Store store, IRecordUpdateLogger logger)
		{
			_store = store;
			_logger = logger;
		}
		public S57Store Store => _store;
		/// <summary>
		/// The reader drives the loop, calling ReadRecord once for each record it yields.
		/// </summary>
		internal void ReadRecords(IRecordReader reader)
			=> reader.ReadAll(ReadRecord);

		private void ReadDSID(in FieldHandle field)
		{
			var dsid = new DataSetIdentification(in field);
			// An ER profile is an update, so it must follow the stored state exactly. For example,
			// with state update 4, only update 5 is accepted, and its edition must match the state
			// or be 0. Any other profile is treated as a new base: it must be a later edition, or
			// the same edition with a higher update number. It then clears the store before
			// becoming BaseDSID.
			_store.ReplaceState(state =>
			{
				if (dsid.ApplicationProfile == ApplicationProfile.ER)
				{
					if (dsid.UpdateNumber != state.UpdateNumber + 1)
						throw new InvalidOperationException($"Expected update #{dsid.UpdateNumber} but got #{state.UpdateNumber}");
					if (dsid.EditionNumber != state.EditionNumber 
						&& dsid.EditionNumber != 0)
						throw new InvalidOperationException($"Expected edit #{dsid.EditionNumber} but got #{state.EditionNumber}");
				}
				else
				{
					if (dsid.EditionNumber < state.EditionNumber || (dsid.EditionNumber == state.EditionNumber && dsid.UpdateNumber <= state.UpdateNumber))
						throw new InvalidOperationException($"Expected edit #{dsid.EditionNumber} or later but got #{state.EditionNumber}");
					_store.ResetAll();
					state.BaseDSID = dsid;
				}
				state.UpdateDSID = dsid;
				return state;
			});
		}
		private void ReadDSPM(ref RecordHandle record)
		{
			var dspm = new DataSetParameters(ref record);
			_store.ReplaceState(state =>
			{
				state.DSPM = dspm;
				return state;
			});
		}
		private void ReadFRID(in RecordHandle record)
		{
			// Field 1 of a feature record is the FRID, whose RUIN selects the operation. Any value
			// other than insert, delete or modify throws.
			var frid = record[1].As<FRIDField>();
			switch (frid.RUIN)
			{
				case UpdateInstructionType.Insert:
					InsertFeatureRecord(in record, in frid);
					break;
				case UpdateInstructionType.Delete:
					var deleted = _store.RemoveFeature(frid.Name);
					// The removed feature is passed to the logger so it can see what was deleted.
					_logger?.FeatureDeleted(ref deleted);
					break;
				case UpdateInstructionType.Modify:
					UpdateFeature(in record, in frid);
					break;
				default:
					UpdateInstructionOutOfSequence();
					break;
			}
		}
		private void UpdateVectorRecord(in RecordHandle record, in VRIDField vrid)
		{
			// Coordinate fields are scaled by these factors, so an update cannot be read until a
			// DSPM record has set them to non-zero values.
			if (_store.State.CommonPointCoordinateConversionFactorX == 0
				|| _store.State.CommonPointCoordinateConversionFactorY == 0)
				VCID_ZERO();
			var vector = _store.GetVector(vrid.Name);
			var previousVector = vector;
			// The incoming RVER must be exactly one above the stored version, or the whole record
			// is rejected before any field is read.
			CheckVectorVersion(vector.RecordVersion, vrid.RVER);

			UpdateInstruction coordinateUpdate = default, pointerUpdate = default;
			var vrPointerBuilder = ListBuilder<VectorPtr>.New();
			ICoordinates<SPoint> spoints = null;
			ICoordinates<SoundingPoint> soundingPoints = null;
			// Fields 0 and 1 are the record and VRID fields. Each later field either changes
			// attributes immediately or collects an instruction or data to be applied after the
			// loop.
			for (int i = 2; i < record.Count; ++i)
			{
				var field = record[i];
				if (field.Tag == Tag.ATTV)
				{
					var attributes = vector.Attributes;
					var newAttributes = UpdateAttributes(attributes, in field);
					vector = new VectorRecord(in vector, newAttributes);
				}
				else if (field.Tag == Tag.VRPC)
				{
					pointerUpdate = ReadUpdateInstruction(ref field);
				}
				else if(field.Tag == Tag.VRPT)
				{
					ReadSpatialPointers(vrPointerBuilder, ref field);
				}
				else if (field.Tag == Tag.SGCC)
				{
					coordinateUpdate = ReadUpdateInstruction(ref field);
				}
				else if (field.Tag == Tag.SG2D)
				{
					double resgx = _store.State.CommonPointCoordinateConversionFactorX;
					spoints = ReadSpatialCoordinateArray(ref field, resgx, _store.State.CommonPointCoordinateConversionFactorY);
				}
				else if (field.Tag == Tag.SG3D)
				{
					double resgx = _store.State.CommonPointCoordinateConversionFactorX;
					soundingPoints = ReadSpatialSoundingArray(ref field, resgx, _store.State.CommonPointCoordinateConversionFactorY);
				}
				else
					UnrecognizedField(field.Tag);
			}
			// Pointer edits are applied only when a VRPC instruction came with the record.
			// Otherwise the collected pointers are not used, and the builder is freed.
			if (!pointerUpdate.IsEmpty)
			{
				var updatedPointers = CoalesceArray
					(
						vector.VectorPointers, 
						pointerUpdate, 
						vrPointerBuilder.ToArray()
					);
				vector = new VectorRecord(in vector, updatedPointers);
			}
			else
				vrPointerBuilder.Free();

			if (!coordinateUpdate.IsEmpty)
			{
				// The new points must be of the same kind as the stored ones. When the stored
				// coordinates match neither kind, for example when there are none, the kind of the
				// points read in this record is used. If no points were read, the record throws.
				switch(vector.Coordinates)
				{
					case ICoordinates<SPoint> points:
						vector = new VectorRecord(in vector, UpdatePointArray(points, coordinateUpdate, spoints));
						break;
					case ICoordinates<SoundingPoint> soundingPoints2:
						vector = new VectorRecord(in vector, UpdatePointArray(soundingPoints2, coordinateUpdate, soundingPoints));
						break;
					default:
						if (spoints != null)
							vector = new VectorRecord(in vector,
								UpdatePointArray((ICoordinates<SPoint>)vector.Coordinates, coordinateUpdate, spoints));
						else if (soundingPoints != null)
							vector = new VectorRecord(in vector, 
								UpdatePointArray((ICoordinates<SoundingPoint>)vector.Coordinates, coordinateUpdate, soundingPoints));
						else
							throw new InvalidOperationException();
						break;
				}
			}
			else if(spoints != null || soundingPoints != null)
			{
				// Without an SGCC instruction, new coordinates can only be attached to a vector
				// that has none yet.
				if(vector.Coordinates != null)
					throw new InvalidOperationException("Unexpected");
				vector = new VectorRecord(in vector, (ICoordinates)spoints ?? soundingPoints);
			}

			// The version is stamped last, so it is set even when no field changed anything.
			vector = new VectorRecord(in vector, vrid.RVER);
			_store.ReplaceVector(ref vector);
			_logger?.VectorReplaced(ref previousVector, ref vector);
		}
		private AttributeField[] UpdateAttributes(IReadOnlyList<AttributeField> oldAttributes, in FieldHandle field)
		{
			// ToDictionary throws if the stored attributes repeat a code. Updates then overwrite
			// or remove entries by code. The result is rebuilt from the dictionary, so its order
			// follows the dictionary's enumeration order, not the order of the input.
			var attrDict = oldAttributes.ToDictionary(c => c.Code, c => c.Value);
			var attrBuilder = ListBuilder<AttributeField>.New();
			// National attribute text is read as UCS-2 only when the data set declares NALL level
			// 2. All other text is read as basic text.
			bool ucs2Text = field.Tag == Tag.NATF && _store.State.DSSI.NALL == 2;
			AddOrModifyAttributes(attrBuilder, in field, ucs2Text);
			using (var builderEnumerator = attrBuilder.GetEnumerator())
			{
				while (builderEnumerator.MoveNext())
				{
					var at = builderEnumerator.Current;
					var v = at.Value;
					if (v != null && v.Length == 1 && v[0] == attrDeleteMarker)
					{ // attribute field is set to the delete marker to mean unset
						// Removing an attribute that is not present is an error, not a no-op.
						if (!attrDict.Remove(at.Code))
							throw new InvalidOperationException($"Attrib {at.Code} is not present in the vector to be removed");
					}
					else
						attrDict[at.Code] = at.Value;
				}
			}
			attrBuilder.Clear();
			foreach (var kvp in attrDict)
				attrBuilder.Add(new AttributeField(kvp.Key, kvp.Value));
			return attrBuilder.ToArray();
		}
		private static void AddOrModifyAttributes(ListBuilder<AttributeField> updates, in FieldHandle field, bool ucs2Text)
		{
			var reader = field.ReadContent();
			// The field holds pairs of a 16-bit attribute code followed by its text, read until
			// the content runs out.
			while (reader.TryRead<ushort>(out var attribcode))
			{
				var attribValue = ucs2Text ? reader.ReadUcs2Text() : reader.ReadBasicText();
				updates.Add(new AttributeField(attribcode, attribValue));
			}
		}
		/// <summary>
		/// Picks the overload from the array's runtime type. Any other element type gets an empty
		/// extent.
		/// </summary>
		private static CylRect ComputeExtent<T>(T[] array) where T : struct
		{
			if (array is SPoint[] points)
				return ComputeExtent(points);
			else if(array is SoundingPoint[] soundings)
				return ComputeExtent(soundings);
			else
				return CylRect.Empty;
		}

		private static CylRect ComputeExtent(SPoint[] array)
		{
			var extent = CylRect.Empty;
			foreach (var p in array)
				extent = extent.Union(p);
			return extent;
		}
		private static CylRect ComputeExtent(SoundingPoint[] array)
		{
			var extent = CylRect.Empty;
			foreach (var p in array)
				extent = extent.Union(p._point);
			return extent;
		}


		private static ICoordinates<T> UpdatePointArray<T>(ICoordinates<T> oldPoints, UpdateInstruction coordInfo, ICoordinates<T> newPoints) where T : struct
		{
			// Both sides are flattened in forward order. A missing side counts as empty, and an
			// empty result is returned as null rather than as an empty coordinate set.
			var points = oldPoints?.EnumerateCoordinates(Orientation.Forward).ToArray();
			if (points == null) points = Array.Empty<T>();
			var updated = newPoints?.EnumerateCoordinates(Orientation.Forward).ToArray();
			if (updated == null) updated = Array.Empty<T>();
			updated = CoalesceArray(points, coordInfo, updated);
			if (updated.Length == 0)
				return null;
			else
				return Coordinates.Create(updated, ComputeExtent(updated));
		}
		private static void ReadSpatialPointers(ListBuilder<SpatialPtr> updates, in FieldHandle field)
		{
			var span = field.AsSpan<FSPTField>();
			updates.EnsureCapacity(span.Length);
			foreach (var vp in span)
			{
				updates.Add(new SpatialPtr(vp));
			}
		}

		private static void ReadFeaturePointers(ListBuilder<FeaturePtr> updates, in FieldHandle field)
		{
			var reader = field.ReadContent();
			while (reader.TryRead<LongName>(out var name))
			{
				var usag = reader.Read<Relationship>();
				var mask = reader.ReadBasicText();
				updates.Add(new FeaturePtr(name, usag, mask));
			}
		}
		private static T[] CoalesceArray<T>(IReadOnlyList<T> oldPoints, UpdateInstruction coordInfo, T[] newPoints)
		{
			// Index is 1-based, and TopIndex is used as the number of elements. For example,
			// deleting with Index 3 and TopIndex 2 from five points removes the third and fourth.
			// Modify overwrites TopIndex elements starting at Index, and insert places all new
			// elements before position Index. When TopIndex equals the old count, delete returns
			// an empty array whatever Index is. Any other instruction type returns an unchanged
			// copy.
			if (coordInfo.Type == 0)
				throw new InvalidOperationException("coordinate update has no record id");
			var points = new List<T>(oldPoints.Count);
			points.AddRange(oldPoints);
			switch(coordInfo.Type)
			{
				case UpdateInstructionType.Delete:
					if (coordInfo.TopIndex == oldPoints.Count)
						return Array.Empty<T>();
					points.RemoveRange(coordInfo.Index-1, (int)coordInfo.TopIndex);
					break;
				case UpdateInstructionType.Modify:
					for(int i = 0, j= coordInfo.Index-1; i<coordInfo.TopIndex; ++i, ++j)
						points[j] = newPoints[i];
					break;
				case UpdateInstructionType.Insert:
					points.InsertRange(coordInfo.Index-1, newPoints);
					break;
			}
			return points.ToArray();
		}
		/// <summary>
		/// The first argument is the stored record version. For example, stored version 3 accepts
		/// only RVER 4.
		/// </summary>
		private static void CheckVectorVersion(ushort vrid, ushort rver)
		{
			/* VRID.RVER[n+1] = VRID.RVER[n] + 1
			 */
			if (vrid + 1 != rver)
				throw new InvalidOperationException($"Updates create discontinuous versions {vrid + 1} -> {rver}");
		}
		private static void UnrecognizedField(Tag tag)
		{
			throw new InvalidOperationException($"Unrecognized field {tag}");
		}
		private static void VCID_ZERO()
			=> throw new InvalidOperationException("VCID missing");
		private static void UpdateInstructionOutOfSequence()
			=> throw new InvalidOperationException("Update instruction out of seqeunce");
	}
}

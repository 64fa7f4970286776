/*
 * Reads a record-structured file sequentially through one BinaryReader. The constructor first
 * reads the descriptive record (header, directory, then field definitions), and every later
 * ReadRecord call reads a header, a directory and field data in that order, matching each
 * directory entry to a definition by name. A record handed to RecycleRecord is returned by the
 * next ReadRecord instead of reading the stream. SelectedNames and FieldEntries accumulate across
 * all reads, and failures in construction or reading are rethrown wrapped in DDFException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Archive {
    public sealed class RecordReader : IDisposable {
        /// <summary>
        /// Invoked with each record freshly parsed by ReadRecord; records returned from the
        /// pushback slot do not trigger it.
        /// </summary>
        protected Action<Package> recordRead;
        readonly BinaryReader _hDDFFile;
        /// <summary>
        /// Created on first access through FieldEntries; it collects the children of every field
        /// parsed, across all records, and is not cleared by the shown code.
        /// </summary>
        List<ErrorInfo> _fieldEntries;
        /// <summary>
        /// One-slot pushback; a second RecycleRecord before the next ReadRecord overwrites the
        /// first record.
        /// </summary>
        Package _paoPriorRecord;
        Tag _dataDescriptiveRecord;
        /// <summary>
        /// Filled while the descriptive record is parsed, with the caption of each definition that
        /// has at least one quoted field.
        /// </summary>
        readonly List<string> _selectedNames = new List<string>();

        public RecordReader(Stream stream)
        {
            try
            {
                _hDDFFile = new BinaryReader(stream);
                // Must run before any ReadRecord, because _readRecordData looks up field
                // definitions in this record and throws if it is null.
                DataDescriptiveRecord = _readDataDescriptiveRecord();
            }
            catch (Exception e)
            {
                throw new DDFException(PackedStringReader.ReadString(4181), e);
            }
        }

        public void RecycleRecord(Package record)
        {
            _paoPriorRecord = record;
        }

        public Tag DataDescriptiveRecord
        {
            get { return _dataDescriptiveRecord; }
            private set { _dataDescriptiveRecord = value; }
        }

        public List<string> SelectedNames
        {
            get { return _selectedNames; }
        }

        public List<ErrorInfo> FieldEntries
        {
            get { return _fieldEntries ?? (_fieldEntries = new List<ErrorInfo>()); }
        }

        public void Dispose()
        {
            // The disposing flag comes from a stored value; the reader, and with it the stream, is
            // closed only when that value is nonzero.
            Dispose(ResourceBlob.ReadInt32(1000) != 0);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read one record from the file.
        /// </summary>
        /// <returns>
        /// The new record is returned, or null at the end of the file.
        /// </returns>
        public Package ReadRecord()
        {
            // A pushed-back record is returned as is: no bytes are read, BytesRead is not changed
            // and the callback is not invoked.
            if (_paoPriorRecord != null)
            {
                Package paoRecord = _paoPriorRecord;
                _paoPriorRecord = null;
                return paoRecord;
            }
            try
            {
                var paoRecord = new Package { Header = _readDataHeader() };
                paoRecord.BytesRead += (uint)ResourceBlob.ReadInt32(1004);
                // A null header means the header read came up short, which is the only way this
                // method signals end of file without throwing.
                if (paoRecord.Header == null)
                {
                    return null;
                }
                paoRecord.Label = _readDirectory(paoRecord.Header);
                paoRecord.BytesRead += paoRecord.Label.BytesRead;
                uint nBytesRemaining;
                // nBytesRemaining starts from a stored value and is replaced by the value of a
                // read-only field, if the record has one.
                paoRecord.Entries = _readRecordData(paoRecord.Header, paoRecord.Label, out nBytesRemaining);
                paoRecord.Size = nBytesRemaining;
                paoRecord.BytesRead += paoRecord.Entries.BytesRead;
                if (recordRead != null)
                {
                    recordRead(paoRecord);
                }
                return paoRecord;
            }
            catch (Exception e)
            {
                throw new DDFException(PackedStringReader.ReadString(4181), e);
            }
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_hDDFFile != null) _hDDFFile.Close();
            }
        }

        /// <summary>
        /// Reads one byte at a time up to and including the terminator byte; the terminator stays
        /// in the returned array. If the stream ends first, ReadByte throws EndOfStreamException.
        /// </summary>
        byte[] _readFieldData()
        {
            var oData = new List<byte>();
            byte chNextChar;
            do
            {
                chNextChar = _hDDFFile.ReadByte();
                oData.Add(chNextChar);
            } while (chNextChar != ResourceBlob.ReadInt32(1008));
            return oData.ToArray();
        }

        Tag _readDataDescriptiveRecord()
        {
            var paoRecord = new Tag();
            paoRecord.Header = _readDataHeader();
            paoRecord.BytesRead += (uint)ResourceBlob.ReadInt32(1012);
            // The record's Kind must equal a stored value, or construction fails.
            if (paoRecord.Header.Kind != ResourceBlob.ReadInt32(1016))
            {
                throw new Exception(PackedStringReader.ReadString(4234));
            }
            paoRecord.Label = _readDirectory(paoRecord.Header);
            paoRecord.BytesRead += paoRecord.Label.BytesRead;
            paoRecord.Frames = _parseFieldDirectory(paoRecord.Header, paoRecord.Label);
            paoRecord.BytesRead += paoRecord.Frames.BytesRead;
            return paoRecord;
        }

        /// <summary>
        /// For each directory entry, reads a field area of poHeader.Days bytes followed by
        /// terminated strings, and builds either a TreeIndex or an IniSection depending on flags.
        /// BytesRead is the sum of the area sizes and the byte counts reported by _readString.
        /// </summary>
        FrameList _parseFieldDirectory(LicenseKey poHeader, EntryTable poRecordAndDirInfo)
        {
            int tagNumber = 0;
            uint bBytesRead = (uint)ResourceBlob.ReadInt32(1020);
            uint nBytesRead;
            var poFieldDefns = new FrameList();
            foreach (RecordHeader poEDef in poRecordAndDirInfo)
            {
                // Both flags are reset from stored values for every entry, so a setting for one
                // entry never carries over to the next.
                bool isTree = ResourceBlob.ReadInt32(1024) != 0;
                bool isReadOnly = ResourceBlob.ReadInt32(1028) != 0;
                // A numeric caption is offset by a stored base: offsets 0, 6 and 7 throw, 4
                // reloads isTree, 5 reloads isReadOnly, and 1 to 3 keep the defaults. Any other
                // offset throws only if the caption equals a second stored number. Non-numeric
                // captions keep the defaults.
                if (int.TryParse(poEDef.Caption, out tagNumber))
                {
                    switch (tagNumber - ResourceBlob.ReadInt32(1032))
                    {
                        case 0:
                            throw new ArgumentException(string.Concat(PackedStringReader.ReadString(4499), poEDef.Caption));
                        case 1:
                        case 2:
                        case 3:
                            break;
                        case 4:
                            isTree = ResourceBlob.ReadInt32(1040) != 0;
                            break;
                        case 5:
                            isReadOnly = ResourceBlob.ReadInt32(1044) != 0;
                            break;
                        case 6:
                            throw new ArgumentException(PackedStringReader.ReadString(4317));
                        case 7:
                            throw new ArgumentException(PackedStringReader.ReadString(4384));
                        default:
                            if (tagNumber == ResourceBlob.ReadInt32(1036))
                            {
                                throw new ArgumentException(PackedStringReader.ReadString(4635));
                            }
                            break;
                    }
                }
                // Tree definitions read two strings after the field area and receive the header's
                // length size; other definitions read a third string and receive the isReadOnly
                // flag.
                if (isTree)
                {
                    byte[] pachFieldArea = _hDDFFile.ReadBytes(poHeader.Days);
                    bBytesRead += (uint)poHeader.Days;
                    string sortField = _readString(out nBytesRead);
                    bBytesRead += nBytesRead;
                    string paoFormats = _readString(out nBytesRead);
                    bBytesRead += nBytesRead;
                    var poTreeIndex = new TreeIndex(poEDef.Caption, pachFieldArea, sortField, paoFormats, poHeader.Sig.LengthSize);
                    poFieldDefns.Add(poTreeIndex);
                }
                else
                {
                    byte[] pachFieldArea = _hDDFFile.ReadBytes(poHeader.Days);
                    bBytesRead += (uint)poHeader.Days;
                    string sortField = _readString(out nBytesRead);
                    bBytesRead += nBytesRead;
                    string paoFormats = _readString(out nBytesRead);
                    bBytesRead += nBytesRead;
                    string structFieldType = _readString(out nBytesRead);
                    bBytesRead += nBytesRead;
                    var poFieldDefn = new IniSection(poEDef.Caption, pachFieldArea, sortField, paoFormats, structFieldType, isReadOnly);
                    foreach (ParsedField field in poFieldDefn.Entries)
                    {
                        if (field.isQuoted)
                        {
                            SelectedNames.Add(poEDef.Caption);
                            // Stops after the first quoted field, so a definition adds its caption
                            // at most once.
                            break;
                        }
                    }
                    poFieldDefns.Add(poFieldDefn);
                }
            }
            poFieldDefns.BytesRead = bBytesRead;
            return poFieldDefns;
        }

        /// <summary>
        /// Matches each directory entry to a definition by caption, reads PrimaryValue bytes of
        /// data for it, and sets nSize from read-only fields. nSize keeps its stored initial value
        /// when the record has no such field.
        /// </summary>
        EntryList _readRecordData(LicenseKey poHeader, EntryTable poRecordAndDirInfo, out uint nSize)
        {
            uint bBytesRead = (uint)ResourceBlob.ReadInt32(1048);
            var paoFields = new EntryList();
            nSize = (uint)ResourceBlob.ReadInt32(1052);
            foreach (RecordHeader poEDef in poRecordAndDirInfo)
            {
                if (DataDescriptiveRecord == null)
                {
                    throw new ArgumentException(PackedStringReader.ReadString(4710));
                }
                Frame poFieldDefn = null;
                BinaryDocument poField;
                foreach (Frame frame in DataDescriptiveRecord.Frames)
                {
                    // The loop does not stop at a match, so if two definitions share a name the
                    // last one is used; the comparison is ordinal and case-sensitive.
                    if (string.Equals(frame.Name, poEDef.Caption))
                    {
                        poFieldDefn = frame;
                    }
                }
                if (poFieldDefn == null)
                {
                    throw new Exception(PackedStringReader.ReadString(4844));
                }
                poField = new BinaryDocument(poEDef.Caption, (IniSection)poFieldDefn, _hDDFFile.ReadBytes(poEDef.PrimaryValue));
                FieldEntries.AddRange(poField.Children);
                bBytesRead += (uint)poEDef.PrimaryValue;
                // With several read-only fields in one record, the last one sets nSize; a
                // read-only field whose value is null aborts the read.
                if (((IniSection)poFieldDefn).IsReadOnly)
                {
                    if (poField.Value == null)
                    {
                        throw new Exception(PackedStringReader.ReadString(4919));
                    }
                    nSize = (uint)poField.Value;
                }
                paoFields.Add(poField);
            }
            paoFields.BytesRead = bBytesRead;
            return paoFields;
        }

        EntryTable _readDirectory(LicenseKey poHeader)
        {
            // The directory layout comes from the sizes in the header's Sig, applied to the bytes
            // up to the terminator.
            return new EntryTable(poHeader.Sig.LengthSize, poHeader.Sig.PositionSize, poHeader.Sig.TagSize, _readFieldData());
        }

        LicenseKey _readDataHeader()
        {
            byte[] achLeader = new byte[ResourceBlob.ReadInt32(1056)];
            // If the read returns fewer bytes than a stored threshold, null is returned, which
            // ReadRecord treats as end of file.
            if (_hDDFFile.Read(achLeader, ResourceBlob.ReadInt32(1060), ResourceBlob.ReadInt32(1064)) < ResourceBlob.ReadInt32(1068))
            {
                return null;
            }
            return new LicenseKey(achLeader);
        }

        /// <summary>
        /// Reads bytes until either of two stored terminator values; the terminator is consumed but
        /// not appended. Each byte is cast straight to char, mapping 0–255 onto U+0000–U+00FF, and
        /// nBytesRead grows by a stored increment for each byte read, terminator included.
        /// </summary>
        string _readString(out uint nBytesRead)
        {
            nBytesRead = (uint)ResourceBlob.ReadInt32(1072);
            var sValue = new StringBuilder();
            byte chNextChar = _hDDFFile.ReadByte();
            nBytesRead = nBytesRead + (uint)ResourceBlob.ReadInt32(1076);
            while (chNextChar != ResourceBlob.ReadInt32(1084) && chNextChar != ResourceBlob.ReadInt32(1088))
            {
                sValue.Append((char)chNextChar);
                chNextChar = _hDDFFile.ReadByte();
                nBytesRead = nBytesRead + (uint)ResourceBlob.ReadInt32(1080);
            }
            return sValue.ToString();
        }
    }
}

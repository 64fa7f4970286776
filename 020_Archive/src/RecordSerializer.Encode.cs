using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    internal sealed partial class RecordSerializer
    {
        /// <summary>
        /// Writes the directory in the form Serialize reads it: for a basic kind with a format, a
        /// clear bit for each kind skipped and then a set bit, then a set bit when the previous
        /// directory is repeated; otherwise the formatted or the plain directory.
        /// </summary>
        void EncodeRecord(BitWriter dataOut, List<StatusReport> directory)
        {
            EncodeDirectoryForKind(dataOut, directory);
            CurrentDirectory = directory;

            if (!IsBasicKind(m_FieldKind))
                AdvanceKind();
        }

        void EncodeDirectoryForKind(BitWriter dataOut, List<StatusReport> directory)
        {
            List<FieldDescriptor> fieldList = GetFormat(m_FieldKind).ToList();

            if (!fieldList.Any())
            {
                EncodeDirectory(dataOut, directory);
                return;
            }

            if (IsBasicKind(m_FieldKind))
            {
                if (!MatchesFormat(fieldList, directory))
                {
                    dataOut.WriteBit(false);
                    AdvanceKind();
                    EncodeDirectoryForKind(dataOut, directory);
                    return;
                }

                dataOut.WriteBit(true);
                bool repeated = SameTags(CurrentDirectory, directory) && SameLengths(CurrentDirectory, directory);
                dataOut.WriteBit(repeated);
                if (repeated)
                    return;
            }

            EncodeFieldsWithFormat(dataOut, directory, fieldList);
        }
    }
}

/*
 * ReadNext hands a record by ref to a RecordAction and returns a bool.
 */
namespace Zalvedor.Core.Enc.Iso8211
{
    public delegate void RecordAction(ref RecordHandle rh);

    public interface IRecordReader : System.IDisposable
    {
        bool ReadNext(RecordAction processor);
        void Reset();
    }
}

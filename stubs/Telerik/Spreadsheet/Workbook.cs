// Stand-in for Telerik's spreadsheet model (Telerik.Windows.Documents.Spreadsheet), which no
// registry serves: a workbook of worksheets whose cells hold text or numbers. Called members only.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>
    /// A workbook: its worksheets in order.
    /// </summary>
    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets { get; }
    }

    /// <summary>
    /// The worksheets of a workbook.
    /// </summary>
    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>
        /// Adds an empty worksheet named Sheet1, Sheet2... by position.
        /// </summary>
        public Worksheet Add()
        {
            var sheet = new Worksheet(workbook) { Name = "Sheet" + (sheets.Count + 1) };
            sheets.Add(sheet);
            return sheet;
        }

        public int Count => sheets.Count;

        public Worksheet this[int index] => sheets[index];

        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A worksheet: a name and the values of the cells that were set.
    /// </summary>
    public class Worksheet
    {
        internal readonly SortedDictionary<CellIndex, object> Values = new SortedDictionary<CellIndex, object>();

        internal Worksheet(Workbook workbook)
        {
            Workbook = workbook;
            Cells = new Cells(this);
        }

        public Workbook Workbook { get; }

        public string Name { get; set; }

        public Cells Cells { get; }

        /// <summary>
        /// The used range: one past the last row and column that hold a value.
        /// </summary>
        internal int RowCount
        {
            get
            {
                int count = 0;
                foreach (var index in Values.Keys)
                    if (index.RowIndex + 1 > count) count = index.RowIndex + 1;
                return count;
            }
        }

        internal int ColumnCount
        {
            get
            {
                int count = 0;
                foreach (var index in Values.Keys)
                    if (index.ColumnIndex + 1 > count) count = index.ColumnIndex + 1;
                return count;
            }
        }

        internal object GetValue(int row, int column)
        {
            object value;
            return Values.TryGetValue(new CellIndex(row, column), out value) ? value : null;
        }
    }

    /// <summary>
    /// A cell position, ordered by row, then column.
    /// </summary>
    public readonly struct CellIndex : System.IComparable<CellIndex>
    {
        public CellIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }

        public int CompareTo(CellIndex other)
        {
            int byRow = RowIndex.CompareTo(other.RowIndex);
            return byRow != 0 ? byRow : ColumnIndex.CompareTo(other.ColumnIndex);
        }
    }

    /// <summary>
    /// The cells of a worksheet, addressed by row and column (both from 0).
    /// </summary>
    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public CellSelection this[int rowIndex, int columnIndex] => new CellSelection(worksheet, new CellIndex(rowIndex, columnIndex));
    }

    /// <summary>
    /// One selected cell; setting a value replaces the one it held.
    /// </summary>
    public class CellSelection
    {
        private readonly Worksheet worksheet;
        private readonly CellIndex index;

        internal CellSelection(Worksheet worksheet, CellIndex index)
        {
            this.worksheet = worksheet;
            this.index = index;
        }

        public bool SetValue(string value)
        {
            worksheet.Values[index] = value;
            return true;
        }

        public bool SetValue(double value)
        {
            worksheet.Values[index] = value;
            return true;
        }
    }
}

// Stand-in for Telerik's XLSX format provider (Telerik.Windows.Documents.Spreadsheet), which no
// registry serves: hands the writing on to DocumentFormat.OpenXml. Called members only.
using System.Globalization;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    /// <summary>
    /// Writes every worksheet of the workbook, numbers as numbers and text as inline strings.
    /// </summary>
    public class XlsxFormatProvider
    {
        public void Export(Workbook workbook, Stream output)
        {
            using (var document = SpreadsheetDocument.Create(output, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new X.Workbook();
                X.Sheets sheets = workbookPart.Workbook.AppendChild(new X.Sheets());
                uint sheetId = 1;
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    WorksheetPart part = workbookPart.AddNewPart<WorksheetPart>();
                    var data = new X.SheetData();
                    X.Row row = null;
                    foreach (var entry in worksheet.Values)
                    {
                        uint rowIndex = (uint)entry.Key.RowIndex + 1;
                        if (row == null || row.RowIndex.Value != rowIndex)
                        {
                            row = new X.Row { RowIndex = rowIndex };
                            data.Append(row);
                        }
                        row.Append(MakeCell(entry.Key, entry.Value));
                    }
                    part.Worksheet = new X.Worksheet(data);
                    sheets.Append(new X.Sheet { Id = workbookPart.GetIdOfPart(part), SheetId = sheetId++, Name = worksheet.Name });
                }
                workbookPart.Workbook.Save();
            }
        }

        private static X.Cell MakeCell(CellIndex index, object value)
        {
            var cell = new X.Cell { CellReference = ColumnName(index.ColumnIndex) + (index.RowIndex + 1).ToString(CultureInfo.InvariantCulture) };
            if (value is double number)
            {
                cell.DataType = X.CellValues.Number;
                cell.CellValue = new X.CellValue(number.ToString("R", CultureInfo.InvariantCulture));
            }
            else
            {
                cell.DataType = X.CellValues.InlineString;
                cell.InlineString = new X.InlineString(new X.Text((string)value ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
            }
            return cell;
        }

        /// <summary>
        /// A, B, ... Z, AA, AB, ... for columns 0, 1, ...
        /// </summary>
        private static string ColumnName(int column)
        {
            string name = string.Empty;
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
                name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }
    }
}

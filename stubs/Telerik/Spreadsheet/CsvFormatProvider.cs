// Stand-in for Telerik's CSV format provider (Telerik.Windows.Documents.Spreadsheet), which no
// registry serves: writes the first worksheet as comma-separated text. Called members only.
using System.Globalization;
using System.IO;
using System.Text;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    public class CsvSettings
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;
    }

    /// <summary>
    /// Writes the used range of the first worksheet, one line per row. Numbers take the current
    /// culture; a field holding the separator, a quote or a line break is quoted, its quotes doubled.
    /// </summary>
    public class CsvFormatProvider
    {
        public CsvSettings Settings { get; } = new CsvSettings();

        public void Export(Workbook workbook, Stream output)
        {
            Worksheet sheet = workbook.Worksheets[0];
            var writer = new StreamWriter(output, Settings.Encoding);
            int rows = sheet.RowCount;
            int columns = sheet.ColumnCount;
            for (int row = 0; row < rows; row++)
            {
                var line = new StringBuilder();
                for (int column = 0; column < columns; column++)
                {
                    if (column > 0) line.Append(',');
                    line.Append(Quote(Format(sheet.GetValue(row, column))));
                }
                writer.Write(line.ToString());
                writer.Write("\r\n");
            }
            writer.Flush();
        }

        private static string Format(object value)
        {
            if (value is double number)
                return number.ToString(CultureInfo.CurrentCulture);
            return (string)value ?? string.Empty;
        }

        private static string Quote(string field)
        {
            if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return field;
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}

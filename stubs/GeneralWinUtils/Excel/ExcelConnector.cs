// Replaces the maker's GeneralWinUtils library for this project: ExcelConnector, handing the
// workbook work to ClosedXML.
namespace GeneralWinUtils.Excel
{
    using ClosedXML.Excel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ExcelConnector
    {
        private XLWorkbook workbook = null;

        /// <summary>
        /// Opens the workbook and makes sure the named sheets are in it; addMissingSheets adds those
        /// it lacks. False when the file does not exist or a sheet is missing and not added.
        /// </summary>
        public bool EstablishConnectionTo(FileInfo file, List<string> sheetNames, bool addMissingSheets)
        {
            if (!file.Exists)
            {
                return false;
            }

            workbook = new XLWorkbook(file.FullName);

            foreach (var name in sheetNames.Where(x => !workbook.Worksheets.Contains(x)))
            {
                if (!addMissingSheets)
                {
                    return false;
                }
                workbook.Worksheets.Add(name);
            }

            return true;
        }

        public List<string> GetSheetNames()
        {
            return workbook.Worksheets.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// The used range of the sheet as rows of cell texts, every row as wide as the range and ""
        /// for an empty cell. An empty sheet gives no rows.
        /// </summary>
        public List<List<string>> GetRangeFromExcel(string sheet)
        {
            var rows = new List<List<string>>();
            var used = workbook.Worksheet(sheet).RangeUsed();

            if (used == null)
            {
                return rows;
            }

            for (int r = 1; r <= used.RowCount(); r++)
            {
                var row = new List<string>();
                for (int c = 1; c <= used.ColumnCount(); c++)
                {
                    row.Add(used.Cell(r, c).GetString());
                }
                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// Writes the rows from the 1-based cell (row, column) on, so 2, 2 is B2. bold sets bold
        /// text, fitColumns fits the column widths to the text, and color, when given, is the ARGB
        /// fill. cellMap is set to the address of the written range, such as "B2:C2".
        /// </summary>
        public void SendRangeToExcel(string sheet, List<List<string>> range, bool bold, bool fitColumns, ref string cellMap, int row, int column, List<int> color = null)
        {
            var worksheet = workbook.Worksheet(sheet);
            int width = Math.Max(1, range.Max(x => x.Count));

            for (int r = 0; r < range.Count; r++)
            {
                for (int c = 0; c < range[r].Count; c++)
                {
                    worksheet.Cell(row + r, column + c).Value = range[r][c];
                }
            }

            var written = worksheet.Range(row, column, row + range.Count - 1, column + width - 1);
            written.Style.Font.Bold = bold;
            if (color != null)
            {
                written.Style.Fill.BackgroundColor = XLColor.FromArgb(color[0], color[1], color[2], color[3]);
            }
            if (fitColumns)
            {
                worksheet.Columns(column, column + width - 1).AdjustToContents();
            }

            cellMap = written.RangeAddress.ToString();
        }

        /// <summary>
        /// Saves when asked and lets the workbook go. Does nothing when no workbook is open.
        /// </summary>
        public void CloseConnectionClean(bool save)
        {
            if (workbook == null)
            {
                return;
            }
            if (save)
            {
                workbook.Save();
            }
            workbook.Dispose();
            workbook = null;
        }
    }
}

/*
 * Runs Main end to end on workbooks placed in a temporary folder of their own, which Dispose
 * deletes with all its contents.
 */
namespace ExcelToEcore.Tests
{
    using ClosedXML.Excel;
    using System;
    using System.IO;
    using Xunit;

    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own GUID folder.
        /// </summary>
        private readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ExcelToEcoreTests", Guid.NewGuid().ToString()));

        public void Dispose()
        {
            dir.Delete(true);
        }

        [Fact]
        public void Main_EndsWithExitCode1AndNoXmi_WhenTheOnlySheetHasNoHeaderRow()
        {
            var path = Path.Combine(dir.FullName, "ohneKopf.xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Tabelle1");
                // Twelve columns of plain text fill the width, but none of the titles matches the
                // expected header.
                for (int column = 1; column <= 12; column++)
                {
                    sheet.Cell(1, column).Value = "Spalte " + column;
                    sheet.Cell(2, column).Value = "Wert " + column;
                }
                workbook.SaveAs(path);
            }

            // Main returns before any Modelio step, so the second argument is never used.
            Assert.Equal(1, Program.Main(new[] { path, "modelio" }));

            Assert.Empty(dir.GetFiles("*.xmi"));
        }

        [Fact]
        public void Main_EndsWithExitCode1_WithoutBothArgumentsOrWithoutTheWorkbook()
        {
            Assert.Equal(1, Program.Main(new[] { Path.Combine(dir.FullName, "a.xlsx") }));
            // Both arguments are given, but the workbook does not exist, so opening it fails.
            Assert.Equal(1, Program.Main(new[] { Path.Combine(dir.FullName, "fehlt.xlsx"), "modelio" }));
        }
    }
}

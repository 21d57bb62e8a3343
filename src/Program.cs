/*
 * Turns a specification sheet into a UML model and hands it to Modelio. Main opens the workbook,
 * picks its only sheet or asks for one, reads the used range as rows of text and closes the
 * workbook unsaved. StringToModelTranslator turns those rows into classes and associations, and
 * SimpleModel carries them into UML2XMI. UML2XMI then writes the XMI files, computes the diagram
 * layout, opens the Modelio import project and builds the instance workbook, in that order. Every
 * failure before the XMI is written ends with exit code 1 and no output file.
 */
namespace ExcelToEcore
{
    using ExcelToEcore.Interpreter;
    using ExcelToEcore.ModelSimple;
    using ExcelToEcore.UI;
    using ExcelToEcore.XMISerializer;
    using GeneralWinUtils.Excel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;

    public static class Program
    {
        /// <summary>
        /// ExcelToEcore &lt;specification workbook.xlsx&gt; &lt;Modelio executable&gt;. Writes
        /// &lt;workbook&gt;.xmi and &lt;workbook&gt;_PP.xmi beside the workbook, opens the Modelio
        /// import project and builds the instance workbook. Exit code 1 when the arguments, the
        /// workbook or its sheet do not fit.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // A single argument fails here before the file is looked at, as ProgramTests checks.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: ExcelToEcore <specification workbook.xlsx> <Modelio executable>");
                return 1;
            }

            var workbook = new FileInfo(args[0]);
            var excel = new ExcelConnector();
            // With no required sheet names and no adding, this fails only when the file is
            // missing.
            if (!excel.EstablishConnectionTo(workbook, new List<string>(), false))
            {
                Console.Error.WriteLine("Cannot open the workbook \"" + workbook.FullName + "\".");
                return 1;
            }

            var sheetNames = excel.GetSheetNames();
            // A lone sheet skips the dialog, so no window opens; null stands for a cancelled or
            // closed dialog.
            string sheetName = sheetNames.Count == 1 ? sheetNames[0] : SelectSheet(sheetNames);
            if (sheetName == null)
            {
                // Each return after a successful open closes the workbook without saving it.
                excel.CloseConnectionClean(false);
                return 1;
            }

            var table = excel.GetRangeFromExcel(sheetName);
            // Only the text table is used from here on, so the workbook is let go unsaved before
            // translation.
            excel.CloseConnectionClean(false);

            (var classes, var associations) = StringToModelTranslator.Translate(table);
            // Translate gives null classes when it finds no header row, and then no XMI is
            // written.
            if (classes == null)
            {
                Console.Error.WriteLine("The sheet \"" + sheetName + "\" has no header row.");
                return 1;
            }

            var model = new SimpleModel();
            model.Classes = classes;
            model.Associations = associations;

            var xmi = new UML2XMI();
            // The _PP file is the one XmiExport names afterwards, and its path is what gets
            // printed.
            xmi.CreateXMI(new FileInfo(workbook.FullName + ".xmi"), new FileInfo(workbook.FullName + "_PP.xmi"), model);
            Console.WriteLine(xmi.XmiExport);
            // The layout must come before OpenModelioProject, which writes the node positions into
            // the macro once per layout.
            xmi.CalculateDiagramLayout(model);
            xmi.OpenModelioProject(args[1]);
            xmi.CreateInstantiation(model);

            return 0;
        }

        /// <summary>
        /// Kept out of Main, so that Main runs where WPF cannot be loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string SelectSheet(List<string> sheetNames)
        {
            var window = new SheetSelectionWindow();
            window.SheetNames = sheetNames;

            // ShowDialog returns a nullable bool, so only an explicit true gives a sheet name;
            // false or null becomes null.
            return window.ShowDialog() == true ? window.SelectedSheetName : null;
        }
    }
}

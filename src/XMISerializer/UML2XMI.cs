/*
 * Turns a SimpleModel into files for an external modelling tool and for Excel. CreateXMI
 * serializes the model and stores the post-processed file in xmi_file, which OpenModelioProject
 * needs and CreateInstantiation checks. CalculateDiagramLayout can build Python layout code, which
 * the next OpenModelioProject call splices into a macro copied from the res folder beside the
 * executing assembly. The expected order is therefore CreateXMI, then CalculateDiagramLayout, then
 * OpenModelioProject. CreateInstantiation checks that sheet names are unique, then fills a copy of
 * an Excel template with one header sheet per class and per association.
 */
namespace ExcelToEcore.XMISerializer
{
    using ExcelToEcore.Graph;
    using ExcelToEcore.ModelSimple;
    using GeneralWinUtils.Excel;
    using GeneralWinUtils.IO;
    using Microsoft.Msagl.Core.Layout;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Xml.Serialization;

    public class UML2XMI
    {
        /// <summary>
        /// Null until CreateXMI succeeds, and set back to null while its retry loop is failing.
        /// </summary>
        private FileInfo xmi_file = null;
        private FileInfo modelio_project = null;

        /// <summary>
        /// Macro code that OpenModelioProject searches for and replaces. It puts each element at x
        /// 100 and y (counter - 1) * 300 with size 300 by 150, so the third element lands at y 600.
        /// The match must be exact, including the five-space indent and the line ends that
        /// AppendLine adds.
        /// </summary>
        private static readonly string LayoutingCodePlaceholder;
        /// <summary>
        /// Filled by CalculateDiagramLayout. While it is null or empty, the macro keeps the code in
        /// LayoutingCodePlaceholder, and OpenModelioProject empties it after one use.
        /// </summary>
        private string LayoutingCode;

        static UML2XMI()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("counter = 0");
            sb.AppendLine("for te in tree:");
            sb.AppendLine("     counter = counter + 1");
            sb.AppendLine("     ge = cdH.unmask(te, 100, (counter - 1)*300)");
            sb.AppendLine("     ge[0].setSize(300,150)");

            LayoutingCodePlaceholder = sb.ToString();
        }
        
        public bool XmiExists {  get { return xmi_file != null; } }
        /// <summary>
        /// Call only when XmiExists is true, because xmi_file is used here without a check.
        /// </summary>
        public string XmiExport { get { return xmi_file.FullName; } }

        /// <summary>
        /// Writes the raw serialization to file, reads it back, renames the suffixed element names
        /// to their plain forms and writes the result to filePost, which becomes xmi_file. The
        /// renaming is a plain text replacement over the whole document, so these strings change
        /// wherever they occur.
        /// </summary>
        public void CreateXMI(FileInfo file, FileInfo filePost, SimpleModel model)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SimpleModel));
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("uml", "http://www.eclipse.org/uml2/3.0.0/UML");
            namespaces.Add("xmi", "http://schema.omg.org/spec/XMI/2.1");

            TextWriter writer = new StreamWriter(file.FullName);
            serializer.Serialize(writer, model, namespaces);
            writer.Close();

            bool loop = true;
            int attempts = 0;
            while (loop)
            {
                try
                {
                    string text = File.ReadAllText(file.FullName);
                    text = text.Replace("ownedAttribute_ref", "ownedAttribute");
                    text = text.Replace("ownedAttribute_aggr", "ownedAttribute");
                    text = text.Replace("packagedElement_assoc", "packagedElement");

                    File.WriteAllText(filePost.FullName, text);
                    loop = false;

                    xmi_file = new FileInfo(filePost.FullName);
                }
                catch (IOException)
                {
                    // Retries every 500 ms until both the read and the write succeed, and throws
                    // after the 20th failed try. xmi_file stays null meanwhile.
                    Thread.Sleep(500);
                    xmi_file = null;
                    if (++attempts == 20)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the model for a laid-out geometry graph and writes its node positions as four
        /// Python dictionary literals keyed by each node's UserData text. A loop follows that
        /// places each tree element by looking its name up in those dictionaries. Two nodes A and B
        /// give, for example, node_w = {"A": 120, "B": 80 }. Every element name the loop meets
        /// needs a node, since a missing key raises an error in the Python code.
        /// </summary>
        public void CalculateDiagramLayout(SimpleModel model)
        {
            GeometryGraph graph = model.CalculateOptimalPositionsInDiagram();

            var coordinates = new List<KeyValuePair<string, UnmaskingValues>>();
            foreach (var node in graph.Nodes)
                coordinates.Add(new KeyValuePair<string, UnmaskingValues>(node.UserData.ToString(), new UnmaskingValues(node.Center, node.Width, node.Height)));

            StringBuilder sb = new StringBuilder();

            // Aggregate without a seed throws InvalidOperationException when the graph has no
            // nodes.
            sb.AppendLine("node_top = {" + coordinates.Select(x => "\"" + x.Key + "\": " + x.Value.TopLimit.ToString()).Aggregate((x, y) => x + ", " + y) + " }");
            sb.AppendLine("node_left = {" + coordinates.Select(x => "\"" + x.Key + "\": " + x.Value.LeftLimit.ToString()).Aggregate((x, y) => x + ", " + y) + " }");
            sb.AppendLine("node_h = {" + coordinates.Select(x => "\"" + x.Key + "\": " + x.Value.Height.ToString()).Aggregate((x, y) => x + ", " + y) + " }");
            sb.AppendLine("node_w = {" + coordinates.Select(x => "\"" + x.Key + "\": " + x.Value.Width.ToString()).Aggregate((x, y) => x + ", " + y) + " }");
            sb.AppendLine("for te in tree:");
            sb.AppendLine("     name = te.getName()");
            sb.AppendLine("     ge = cdH.unmask(te, node_left[name], node_top[name])");
            sb.AppendLine("     ge[0].setSize(node_w[name], node_h[name])");

            LayoutingCode = sb.ToString();
        }

        /// <summary>
        /// Needs a prior CreateXMI, since xmi_file is used without a check. Nothing happens when
        /// res/Excel2UMLImport.zip is missing or holds no project.conf. Otherwise the archive is
        /// unpacked fresh into EXCEL2UMLTemp under the temp path, the XMI and the macro are copied
        /// there, and the macro copy is patched before three external processes start.
        /// </summary>
        public void OpenModelioProject(string modelioLocation)
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            FileInfo ass_loc = new FileInfo(ass.Location);
            DirectoryInfo ass_dir = ass_loc.Directory;

            FileInfo modelio_profile = new FileInfo(Path.Combine(ass_dir.FullName, "res", "Excel2UMLImport.zip"));

            if (modelio_profile.Exists)
            {
                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "EXCEL2UMLTemp"));
                var files = UnpackArchive(modelio_profile, dir);
                // UnpackArchive returns files from all subfolders, so project.conf may sit in one
                // of them. Its own folder is what the tool is pointed at later.
                FileInfo project_conf = files.FirstOrDefault(x => x.Name == "project.conf" && x.Extension == ".conf");

                if (project_conf != null)
                {
                    string xmi_path = Path.Combine(dir.FullName, xmi_file.Name);
                    File.Copy(xmi_file.FullName, xmi_path, true);

                    FileInfo macro = new FileInfo(Path.Combine(ass_dir.FullName, "res", "Macro.py"));
                    string macro_path = Path.Combine(dir.FullName, macro.Name);
                    File.Copy(macro.FullName, macro_path, true);

                    string text = File.ReadAllText(macro_path);
                    // The fixed path literal in the macro is swapped for the copied XMI path with
                    // forward slashes, so a\b.xmi becomes a/b.xmi.
                    text = text.Replace("C:\\GP\\_MUL\\FenroNix\\Code\\ExcelToEcore\\TestData\\Workflow_Markmale.xlsx_PP.xmi", xmi_path.Replace("\\", "/"));

                    if (!string.IsNullOrEmpty(LayoutingCode))
                    {
                        text = text.Replace(LayoutingCodePlaceholder, LayoutingCode);
                        // Cleared so the computed layout is used once. A later call copies the
                        // macro afresh and leaves the default layout code in it.
                        LayoutingCode = string.Empty;
                    }

                    File.WriteAllText(macro_path, text);
                    
                    var p = new ExternalProcess();
                    // The /select switch makes the explorer window highlight the macro file. Paths
                    // are quoted so that spaces in them survive.
                    string loc1 = "/select,\"" + macro_path + "\"";
                    p.Start("explorer", loc1, false);

                    var p2 = new ExternalProcess();
                    string loc2 = "\"" + macro_path + "\"";
                    p2.Start("notepad", loc2, false);
                    
                    modelio_project = project_conf;

                    var p3 = new ExternalProcess();
                    // Starts the program at modelioLocation with -project and the folder that
                    // holds project.conf.
                    string mdlc_loc = " -project \"" + project_conf.DirectoryName + "\"";
                    p3.Start(modelioLocation, mdlc_loc, false);
                }
            }
        }

        /// <summary>
        /// Builds the list of sheet names before touching any file. Every class name and every
        /// association table name must differ from all others, including a class name that equals
        /// an association name; otherwise a message box is shown and nothing is written. Without a
        /// prior CreateXMI, only this check runs.
        /// </summary>
        public void CreateInstantiation(SimpleModel model)
        {
            List<string> sheetNames = new List<string>();

            foreach (var class_ in model.Classes)
            {
                if (sheetNames.Contains(class_.Name))
                {
                    MessageBox.Show("Classes with duplicate names: \"" + class_.Name + "\"! Aborting translation.", "Specification Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                sheetNames.Add(class_.Name);
            }

            foreach (var ass_ in model.Associations)
            {
                string name = AssociationToTableName(ass_);

                if (sheetNames.Contains(name))
                {
                    MessageBox.Show("Multiple association between the same classes: \"" + ass_.OwnedEnd.EndType.Name + "\" and \"" + ass_.OtherEnd.EndType.Name + "\"! Aborting translation.", "Specification Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                sheetNames.Add(name);
            }

            string cellMap = null;
            if (xmi_file != null)
            {
                Assembly ass = Assembly.GetExecutingAssembly();
                FileInfo ass_loc = new FileInfo(ass.Location);
                
                FileInfo excelTemplate = new FileInfo(Path.Combine(ass_loc.Directory.FullName, "res", "InstantiationTemplate.xlsx"));
                // The workbook is placed beside the XMI file, with a name derived from it and the
                // _Instanzen.xlsx ending. The copy overwrites any existing file.
                var excelPath = OpenSave.SetFileExtension(xmi_file.FullName, "_Instanzen.xlsx");

                File.Copy(excelTemplate.FullName, excelPath, true);

                ExcelConnector excel = new ExcelConnector();

                // The full list of sheet names goes to the connection. The header rows are sent
                // only when it succeeds, while CloseConnectionClean runs either way.
                if (excel.EstablishConnectionTo(new FileInfo(excelPath), sheetNames, true))
                {
                    foreach (var class_ in model.Classes)
                    {
                        var class_pre = new List<string>();
                        // The first call sends the class name with Instanz and an Id cell. The
                        // second sends the names from GetAllAttributes, with 4 instead of 2 as the
                        // first position argument. cellMap is passed by reference through every
                        // call for this workbook.
                        class_pre.Add(class_.Name + " Instanz");
                        class_pre.Add("Id");

                        var class_col = new List<string>();

                        foreach (var att_ in class_.GetAllAttributes())
                        {
                            class_col.Add(att_.Name);
                        }

                        excel.SendRangeToExcel(class_.Name, new List<List<string>> { class_pre }, true, true, ref cellMap, 2, 2, new List<int> { 255, 255, 240, 72 });
                        excel.SendRangeToExcel(class_.Name, new List<List<string>> { class_col }, true, true, ref cellMap, 4, 2);
                    }

                    foreach (var ass_ in model.Associations)
                    {
                        var ass_pre = new List<string>();
                        // Each association sheet gets a single row, naming the owning end's type
                        // after von: and the other end's type after zu:.
                        ass_pre.Add("von: " + ass_.OwnedEnd.EndType.Name);
                        ass_pre.Add("zu: " + ass_.OtherEnd.EndType.Name);

                        excel.SendRangeToExcel(AssociationToTableName(ass_), new List<List<string>> { ass_pre }, true, true, ref cellMap, 2, 2);
                    }
                }

                excel.CloseConnectionClean(true);
            }
        }

        /// <summary>
        /// Maps the aggregation kind to the label used at the end of sheet names. An unlisted value
        /// yields an empty string, so the name ends in ().
        /// </summary>
        private static string AssociatonTypeToString(AggregationType type)
        {
            switch (type)
            {
                case AggregationType.NONE:      return "Referenz";
                case AggregationType.SHARED:    return "TeilVon NE";
                case AggregationType.COMPOSITE: return "TeilVon E";
                default:                        return string.Empty;
            }
        }

        /// <summary>
        /// Uses the first and last three characters of each end type name. For example, Customer to
        /// Invoice with NONE gives "Cus.mer-Inv.ice(Referenz)". A name shorter than 3 characters
        /// stands whole on both sides of the dot. At most 7+1+7+12 = 27 characters, within the 31
        /// Excel allows for a sheet name.
        /// </summary>
        private static string AssociationToTableName(SimpleAssociation association)
        {
            var owned = association.OwnedEnd.EndType.Name;
            string owned_conv = owned.Substring(0, Math.Min(3, owned.Length)) + "." + owned.Substring(Math.Max(0, owned.Length - 3));

            var other = association.OtherEnd.EndType.Name;
            string other_conv = other.Substring(0, Math.Min(3, other.Length)) + "." + other.Substring(Math.Max(0, other.Length - 3));

            return owned_conv + "-" + other_conv + "(" + AssociatonTypeToString(association.OtherEndType) + ")";
        }

        public void CleanUp()
        {
        }

        /// <summary>
        /// Deletes files named like the archive's entries from the target folder, then removes the
        /// folder itself recursively. This matters because ZipFile.ExtractToDirectory throws
        /// IOException when a target file already exists. Returns every extracted file, subfolders
        /// included.
        /// </summary>
        public static IEnumerable<FileInfo> UnpackArchive(FileInfo _archive, DirectoryInfo _unpacked_archive_dir)
        {
            using (ZipArchive archive = ZipFile.Open(_archive.FullName, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    String entry_file = Path.Combine(_unpacked_archive_dir.FullName, entry.Name);

                    if (File.Exists(entry_file))
                    {
                        File.Delete(entry_file);
                    }
                }
            }

            if (Directory.Exists(_unpacked_archive_dir.FullName))
            {
                Directory.Delete(_unpacked_archive_dir.FullName, true);
            }

            ZipFile.ExtractToDirectory(_archive.FullName, _unpacked_archive_dir.FullName);

            return _unpacked_archive_dir.GetFiles("*", SearchOption.AllDirectories);
        }
    }
}

// Replaces the maker's GeneralWinUtils library for this project: OpenSave, as UML2XMI uses it.
namespace GeneralWinUtils.IO
{
    using System.IO;

    public static class OpenSave
    {
        /// <summary>
        /// Replaces the last extension of the path by the given text, so "m.xlsx_PP.xmi" with
        /// "_Instanzen.xlsx" gives "m.xlsx_PP_Instanzen.xlsx".
        /// </summary>
        public static string SetFileExtension(string path, string extension)
        {
            return Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + extension);
        }
    }
}

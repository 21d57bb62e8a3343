// Replaces the maker's GeneralWinUtils library for this project: ExternalProcess, as UML2XMI uses it.
namespace GeneralWinUtils.IO
{
    using System.Diagnostics;

    public class ExternalProcess
    {
        /// <summary>
        /// Starts the program, found on PATH when no folder is given, and waits for its end when
        /// wait is set.
        /// </summary>
        public void Start(string fileName, string arguments, bool wait)
        {
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });

            if (wait)
            {
                process.WaitForExit();
            }
        }
    }
}

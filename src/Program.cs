/*
 * Shows a Windows open or save file dialog picked by the command-line arguments and prints each
 * chosen path to standard output, one per line. Main first writes a fixed marker line, then
 * branches on the first argument, and any missing or unknown mode falls back to a single-select
 * open dialog. Missing arguments become empty strings. If the user cancels, nothing follows the
 * marker.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace FileBrowseUtil
{
    class Program
    {
        /// <summary>
        /// WinForms common dialogs need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Console.Out.WriteLine("success");
            // With no arguments the mode is an empty string, which lands in the default case.
            switch (args.Length > 0 ? args[0]:"")
            {
                case "save":
                    showSave(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "", 
                        args.Length > 3 ? args[3] : "", args.Length > 4 ? args[4] : "");
                    break;
                case "multiopen":
                    showOpen(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "",true);
                    break;
                case "open":
                default:
                    showOpen(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
                    break;
            }
        }
        static void showOpen(string initialDir,string filter, bool multiselect = false)
        {
            var fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = multiselect;
            fileDialog.InitialDirectory = initialDir;
            // The filter uses WinForms "Description|pattern" pairs, and an empty string shows all
            // files.
            fileDialog.Filter = filter;
            if(fileDialog.ShowDialog() == DialogResult.OK)
            {
                for(var i = 0; i<fileDialog.FileNames.Length; i++)
                {
                    Console.Out.WriteLine(fileDialog.FileNames[i]);
                }
            }
        }
        static void showSave(string initialDir, string filter, string fileName, string title)
        {
            var fileDialog = new SaveFileDialog();
            fileDialog.InitialDirectory = initialDir;
            fileDialog.Filter = filter;
            fileDialog.Title = title;
            // This pre-fills the name box, for example "report.txt".
            fileDialog.FileName = fileName;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                for (var i = 0; i < fileDialog.FileNames.Length; i++)
                {
                    Console.Out.WriteLine(fileDialog.FileNames[i]);
                }
            }
        }
    }
}

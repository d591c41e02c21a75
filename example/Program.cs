/*
 * Command-line example that builds a session file in the given folder and adds every CLDATA
 * argument except the last straight to the session with running indices. The last argument goes
 * inside a CLDATA folder. Each file CldataFiles.Files yields gets an output path in that folder,
 * and the session is saved. The saved session is then read back with domSessionReader27 and
 * printed as a tree. Notifications from both sessions go to one PrintingNotifier.
 */
using System;
using System.IO;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Session;

namespace Veltelio.Postprocessor.Dom.Example
{
    /// <summary>
    /// Builds a session of the given CLDATA files, saves it in a folder, reads it back and prints it.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] a_args)
        {
            // Needs a folder and at least two CLDATA files, because the last file always goes into
            // the CLDATA folder.
            if (a_args.Length < 3)
            {
                Console.Error.WriteLine("usage: SessionExample.exe <folder> <cldata file> <cldata file> [<cldata file> ...]");
                return 1;
            }
            string lFolder = Directory.CreateDirectory(a_args[0]).FullName;
            string lPath = Path.Combine(lFolder, "example.pmp");
            PrintingNotifier lNotifier = new PrintingNotifier();
            domSessionFactory lFactory = domFactory<domSessionFactory>.Instance;

            domSession lSession = lFactory.CreateSession(lPath);
            lSession.NotificationManager = lNotifier;
            // For args [dir, a, b, c]: a gets index 0, b gets index 1, the folder gets index 2 and
            // c goes inside it without an index.
            for (int i = 1; i < a_args.Length - 1; i++)
            {
                lSession.CldataFiles.Add(lFactory.CreateCldataFile(Path.GetFullPath(a_args[i]), i - 1));
            }
            domCldataFolder lCldataFolder = lFactory.CreateCldataFolder("Folder", a_args.Length - 2);
            lSession.CldataFiles.Add(lCldataFolder);
            lCldataFolder.CldataFiles.Add(lFactory.CreateCldataFile(Path.GetFullPath(a_args[a_args.Length - 1])));
            foreach (domCldataFile lCldata in lSession.CldataFiles.Files)
            {
                // Output name is the cldata name without its extension plus the session's
                // OutputExtension, placed in lFolder.
                string lOutput = Path.Combine(lFolder, Path.GetFileNameWithoutExtension(lCldata.Name) + "." + lSession.OutputExtension);
                lCldata.AddOutputFile(lOutput, lSession.Optfile, false);
            }
            lSession.Save(lPath);

            // Reads back the file just saved, sending notifications to the same notifier.
            domSession lRead = new domSessionReader27(lNotifier).Read(lPath);
            lRead.Accept(new TreePrinter());
            return 0;
        }
    }
}

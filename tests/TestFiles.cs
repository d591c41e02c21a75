/*
 * Provides shared helpers for the session tests: a notification recorder, fresh temporary folders,
 * small files whose content is their own name, and a minimal option file written as XML and loaded
 * through the option file factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Tests
{
    /// <summary>
    /// Notification manager that keeps what it receives.
    /// </summary>
    internal class NotificationRecorder : INotifierInteractive
    {
        /// <summary>
        /// Holds every notification in the order it arrived.
        /// </summary>
        public readonly List<INotification> Received = new List<INotification>();

        public void Notify(INotification a_notification)
        {
            Received.Add(a_notification);
        }

        public bool Has(eContext a_context, eAction a_action)
        {
            // Reports whether any recorded notification matches both the context and the action.
            return Received.Any(o => o.Context == a_context && o.Action == a_action);
        }
    }

    internal static class TestFiles
    {
        public static string NewFolder()
        {
            // Each call gets a unique folder under the temp path's "dom-tests", named by a GUID in
            // "N" format (32 hex digits, no hyphens). The folder is not removed afterwards.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dom-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        public static string NewFile(string a_folder, string a_name)
        {
            string lPath = Path.Combine(a_folder, a_name);
            // Writing the file's own name as its content makes each file exist and non-empty.
            File.WriteAllText(lPath, a_name);
            return lPath;
        }

        /// <summary>
        /// An option file "Mill" with the satellites "Sat1" and "Sat2", read from its file.
        /// </summary>
        public static domOptfile Optfile(string a_folder, string a_name = "Mill")
        {
            // The XML goes to "<name>.xml", with id "<name>-id" and satellite ids "<name>-s1" and
            // "<name>-s2".
            string lPath = Path.Combine(a_folder, a_name + ".xml");
            File.WriteAllText(lPath, "<optfile id=\"" + a_name + "-id\" name=\"" + a_name + "\" file_creator_version=\"1.0\">"
                + "<satellite id=\"" + a_name + "-s1\" name=\"Sat1\"/><satellite id=\"" + a_name + "-s2\" name=\"Sat2\"/></optfile>");
            return domFactory<domOptfileFactory>.Instance.CreateOptfile(lPath);
        }
    }
}

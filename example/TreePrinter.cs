/*
 * Visitor that prints a session as an indented tree: the session path, then the option file,
 * folders, cldata files and their normal and debug tap outputs. m_indent grows by two spaces on
 * each folder or cldata Start and shrinks on the matching End, so nested items print one level
 * deeper. Every Start returns true so the walk always descends.
 */
using System;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Dom.Session;

namespace Veltelio.Postprocessor.Dom.Example
{
    /// <summary>
    /// Prints the tree of a session.
    /// </summary>
    internal class TreePrinter : domSessionVisitor
    {
        /// <summary>
        /// Starts at two spaces so everything under the session line is already indented one level.
        /// </summary>
        private string m_indent = "  ";

        public override bool VisitSessionStart(domSession a_session)
        {
            Console.WriteLine("session {0}", a_session.File.FullName);
            return true;
        }

        public override void VisitOptionFile(domOptfile a_optfile)
        {
            Print("option file {0}", a_optfile.Name);
        }

        public override bool VisitCldataFolderStart(domCldataFolder a_folder)
        {
            Print("folder {0} (index {1})", a_folder.Name, a_folder.Index);
            m_indent += "  ";
            return true;
        }

        public override void VisitCldataFolderEnd(domCldataFolder a_folder)
        {
            // Drops the two spaces VisitCldataFolderStart added; Start and End calls must pair or
            // Substring(2) fails on a shorter indent.
            m_indent = m_indent.Substring(2);
        }

        public override bool VisitCldataFileStart(domCldataFile a_cldata)
        {
            Print("cldata {0} (index {1})", a_cldata.File.FullName, a_cldata.Index);
            m_indent += "  ";
            return true;
        }

        public override void VisitCldataFileEnd(domCldataFile a_cldata)
        {
            m_indent = m_indent.Substring(2);
        }

        public override void VisitOutputFileNormal(domOutputFileNormal a_obj)
        {
            Print("tap {0} (option file {1})", a_obj.File.FullName, a_obj.OptionFile.Name);
        }

        public override void VisitOutputFileDebug(domOutputFileDebug a_obj)
        {
            Print("debug tap {0} (option file {1})", a_obj.File.FullName, a_obj.OptionFile.Name);
        }

        private void Print(string a_format, params object[] a_arguments)
        {
            // The indent is joined to the format string, not the arguments, so the {0} and {1}
            // placeholders keep their numbers.
            Console.WriteLine(m_indent + a_format, a_arguments);
        }
    }
}

/*
 * Callbacks a session walk makes for the session, its option file, cldata folders and files, and
 * their output files.
 */
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Visitor of a session; a Start method returning false skips the content.
    /// </summary>
    public interface ISessionVisitor
    {
        /// <summary>
        /// Start and End pairs bracket a container's content, so TreePrinter and domSessionWriter
        /// can track depth on them.
        /// </summary>
        bool VisitSessionStart(domSession a_session);

        void VisitSessionEnd(domSession a_session);

        void VisitOptionFile(domOptfile a_optfile);

        bool VisitCldataFolderStart(domCldataFolder a_folder);

        void VisitCldataFolderEnd(domCldataFolder a_folder);

        bool VisitCldataFileStart(domCldataFile a_cldata);

        void VisitCldataFileEnd(domCldataFile a_cldata);

        void VisitOutputFileNormal(domOutputFileNormal a_obj);

        void VisitOutputFileDebug(domOutputFileDebug a_obj);
    }
}

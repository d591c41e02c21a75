/*
 * Supplies a session visitor whose Start methods all return true and whose other methods all do
 * nothing. A subclass overrides only the steps it handles.
 */
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Session visitor that visits everything and does nothing: override what you need.
    /// </summary>
    public abstract class domSessionVisitor : ISessionVisitor
    {
        /// <summary>
        /// Each Start method answers true unless overridden.
        /// </summary>
        public virtual bool VisitSessionStart(domSession a_session) { return true; }

        public virtual void VisitSessionEnd(domSession a_session) { }

        public virtual void VisitOptionFile(domOptfile a_optfile) { }

        public virtual bool VisitCldataFolderStart(domCldataFolder a_folder) { return true; }

        public virtual void VisitCldataFolderEnd(domCldataFolder a_folder) { }

        public virtual bool VisitCldataFileStart(domCldataFile a_cldata) { return true; }

        public virtual void VisitCldataFileEnd(domCldataFile a_cldata) { }

        public virtual void VisitOutputFileNormal(domOutputFileNormal a_obj) { }

        public virtual void VisitOutputFileDebug(domOutputFileDebug a_obj) { }
    }
}

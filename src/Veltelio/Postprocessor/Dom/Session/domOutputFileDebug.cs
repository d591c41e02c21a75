using System;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Output file meant for debugging.
    /// </summary>
    public class domOutputFileDebug : domOutputFileBase
    {
        /// <summary>
        /// Constructs a new instance of domOutputFileDebug.
        /// </summary>
        internal domOutputFileDebug(String a_sId, domOptfile a_optFile) : base(a_sId, a_optFile) { }

        public override eFileType FileType { get { return eFileType.OUTPUT_FILE_DEBUG; } }

        /// <summary>
        /// Dispatches to the debug-specific visit. Context stays OUTPUT_FILE_NORMAL from the base.
        /// </summary>
        public override void Accept(ISessionVisitor a_visitor)
        { a_visitor.VisitOutputFileDebug(this); }

        /// <summary>
        /// Lets callers tell debug outputs apart without a type check.
        /// </summary>
        public override bool IsDebug { get { return true; } }
    }
}

using System;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Output file for the "view output". Normal display of the file type.
    /// </summary>
    public class domOutputFileNormal : domOutputFileBase
    {
        /// <summary>
        /// Constructs a new instance of domOutputFileNormal.
        /// </summary>
        internal domOutputFileNormal(String a_sId, domOptfile a_optFile) : base(a_sId, a_optFile) { }

        public override eFileType FileType { get { return eFileType.OUTPUT_FILE_NORMAL; } }

        /// <summary>
        /// Dispatches to the normal visit. IsDebug stays false from the base.
        /// </summary>
        public override void Accept(ISessionVisitor a_visitor)
        { a_visitor.VisitOutputFileNormal(this); }
    }
}

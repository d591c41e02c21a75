using System;
using System.IO;
using Veltelio.Postprocessor.Dom.Fundamental;


namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// The id is the file path, and the FileInfo is built from it.
    /// </summary>
    public abstract class domFileBase<P> : domIdentifiedElement<P, ISessionVisitor>, INamed, IFileInfo
		where P : class
    {
        /// <summary>
        /// File object containing all information about the file.
        /// </summary>
        private FileInfo m_file;

        /// <summary>
        /// Date associated to this object.
        /// </summary>
        private System.DateTime m_Date;

        /// <summary>
        /// Type of the current file.
        /// </summary>
        public abstract eFileType FileType { get; }

        /// <summary>
        /// Constructs a new instance of domFileBase.
        /// </summary>
        public domFileBase(string a_sId) : base(a_sId)
        { m_file = new System.IO.FileInfo(a_sId); }

        /// <summary>
        /// Gets/sets the file object containing information about the file.
        /// </summary>
        public FileInfo File
        {
            get { return m_file; }
            set
            {
                // The previous path is captured before overwriting so the notification can carry
                // it.
                String old = m_file == null ? Id : m_file.FullName;
                this.m_file = value;
                // Setting null clears the FileInfo but leaves Id unchanged.
                if (m_file == null)
                    return;
                // Id is only rewritten, and CHANGED only raised, when the full path differs
                // ignoring case. A change of case alone is therefore silent.
                if (!Id.Equals(m_file.FullName, StringComparison.CurrentCultureIgnoreCase))
                {
                    Id = m_file.FullName;
                    base.Notify(CreateNotification(eAction.CHANGED, this, old));
                }
            }
        }

        /// <summary>
        /// Gets/sets the last modification date of this file.
        /// </summary>
        public System.DateTime Date { get { return m_Date; } set { m_Date = value; } }

        #region INamed Members

        public virtual string Name
        {
            get { return Path.GetFileName(m_Id); }
            // Assignments are ignored, because the name always derives from Id.
            set { }
        }

        #endregion INamed Members

        public override object Clone()
        {
            // This is a shallow copy, so the FileInfo is shared with the original.
            return MemberwiseClone();
        }
    }
}

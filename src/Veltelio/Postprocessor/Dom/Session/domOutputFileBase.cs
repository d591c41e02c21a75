using System;
using System.IO;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Output file. This is the base class for the two inherited classes.
    /// </summary>
    public abstract class domOutputFileBase : domFileBase<domOutputFileList>, IFileInfo
    {
        public abstract override void Accept(ISessionVisitor a_visitor);

        /// <summary>
        /// Constructs an instance of domOutputFileBase.
        /// </summary>
        internal domOutputFileBase(String a_sId, domOptfile a_optionFile) : base(a_sId) { m_optionFile = a_optionFile; }

        /// <summary>
        /// Gets/sets the option file.
        /// </summary>
        public domOptfile OptionFile { get { return m_optionFile; } set { m_optionFile = value; } }

        /// <summary>
        /// Option file.
        /// </summary>
        private volatile domOptfile m_optionFile;

        /// <summary>
        /// Gets/sets the flag indicating the file must be regenerated.
        /// </summary>
        public bool NeedReprocess { get { return m_needReprocess; } set { if (m_needReprocess != value) { m_needReprocess = value; Notify(CreateNotification(eAction.NEED_REPROCESS_CHANGED, this)); } } }

        /// <summary>
        /// Flag indicating the file must be regenerated.
        /// </summary>
        private volatile bool m_needReprocess;

        /// <summary>
        /// This only raises an EVENT1 notification and does no file I/O here.
        /// </summary>
        public void Reload()
        {
            Notify(CreateNotification(eAction.EVENT1, this));
        }

        /// <summary>
        /// Gets/sets the flag indicating the processing has an error.
        /// </summary>
        public bool HasError { get { return m_hasError; } set { m_hasError = value; m_needReprocess = value; } }

        /// <summary>
        ///  Flag indicating the processing has errors.
        /// </summary>
        private bool m_hasError;

        /// <summary>
        /// Debug output files report this context too, since they do not override it.
        /// </summary>
        public override eContext Context { get { return eContext.OUTPUT_FILE_NORMAL; } }

        public virtual bool IsDebug { get { return false; } }

        /// <summary>
        /// An existing file is moved to "&lt;path&gt;.tmp". If there is no file, nothing moves and
        /// BackupName keeps its earlier value.
        /// </summary>
        public void Backup()
        {
            if (System.IO.File.Exists(File.FullName))
            {
                BackupName = File.FullName + ".tmp";
                // The old backup is removed first because File.Move throws when the destination
                // exists.
                if (System.IO.File.Exists(BackupName))
                    System.IO.File.Delete(BackupName);
                System.IO.File.Move(File.FullName, BackupName);
            }
        }

        /// <summary>
        /// Gets/sets the name of the file where the output file is backed up.
        /// </summary>
        public string BackupName { get { return m_backupName; } set { m_backupName = value; } }

        /// <summary>
        /// Name of the file where the output file is backed up.
        /// </summary>
        private String m_backupName;

        public int SplitPart { get { return m_iSplitPart; } set { m_iSplitPart = value; } }

        int m_iSplitPart;

        /// <summary>
        /// MORPH is raised only when the value actually changes.
        /// </summary>
        public Boolean ReProcessOnSourceModification { get { return m_reProcessOnSourceModification; } set { if (m_reProcessOnSourceModification != value) { m_reProcessOnSourceModification = value; Notify(CreateNotification(eAction.MORPH, this)); } } }

        private Boolean m_reProcessOnSourceModification;
    }
}

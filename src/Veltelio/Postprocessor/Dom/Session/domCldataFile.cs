/*
 * Represents one cldata entry in a session and owns the output files produced from it. Outputs are
 * created through the session factory and stored in a domOutputFileList. That list's Parent points
 * back at this object from construction on, and again whenever the list is replaced. Visitors walk
 * the entry and then its outputs, and ParentSession climbs the Parent chain to find the owning
 * session.
 */
using System;
using System.Collections.Generic;
using Veltelio.Postprocessor.Dom.Fundamental;
using VeltelioTypes;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domCldataFile : domCldataFileObject, IFileInfo
    {
        #region Fields

        private eCldataType m_Type;

        private domOutputFileList m_OutputFiles = new domOutputFileList();

        #endregion Fields

        /// <summary>
        /// The field initializer creates the list before this body runs, so the body only has to
        /// link the list back to this file.
        /// </summary>
        internal domCldataFile(String a_sId, int a_index)
            : base(a_sId, a_index) { OutputFiles.Parent = this; }

        public override bool IsFolder
        {
            get { return false; }
        }

        #region Methods

        public override void Accept(ISessionVisitor a_visitor)
        {
            // If the visitor returns false from the start call, the output files are skipped and
            // no end call is made.
            if (a_visitor.VisitCldataFileStart(this))
            {
                OutputFiles.Accept(a_visitor);

                a_visitor.VisitCldataFileEnd(this);
            }
        }

        public domOutputFileNormal AddOutputFile(String a_path, domOptfile a_optFile, Boolean a_bNeedReprocess)
        {
            domOutputFileNormal outputFile = domFactory<domSessionFactory>.Instance.CreateOutputFileNormal(a_path, a_optFile, a_bNeedReprocess);
            // The new output goes through the list's add path, where it can replace an existing
            // output with the same type, option file and split part.
            m_OutputFiles.Add(outputFile);
            return outputFile;
        }

        public domOutputFileDebug AddOutputFileDebug(String a_path, domOptfile a_optFile, Boolean a_bNeedReprocess)
        {
            domOutputFileDebug outputFile = domFactory<domSessionFactory>.Instance.CreateOutputFileDebug(a_path, a_optFile, a_bNeedReprocess);
            m_OutputFiles.Add(outputFile);
            return outputFile;
        }

        #endregion Methods

        #region Properties

        public domOutputFileList OutputFiles { get { return m_OutputFiles; } set { m_OutputFiles = value; m_OutputFiles.Parent = this; } }

        public override void AddOutputFile(domOutputFileBase a_file) { m_OutputFiles.Add(a_file); }

        public override void RemoveOutputFile(string a_id) { m_OutputFiles.Remove(a_id); }

        public override bool ContainsOutputFile(string a_id) { return m_OutputFiles.ContainsKey(a_id); }

        /// <summary>
        /// Filters by runtime type: with T = domOutputFileDebug only debug outputs are yielded,
        /// while T = domOutputFileBase yields every output, in the list's key order.
        /// </summary>
        public IEnumerable<T> GetOutputFiles<T>() where T : domOutputFileBase
        {
            foreach (domOutputFileBase o in OutputFiles.Values)
            {
                if (o is T)
                    yield return o as T;
            }
        }

        public eCldataType Type { get { return m_Type; } set { m_Type = value; } }

        #endregion Properties

        public override object Clone()
        {
            // base.Clone copies members shallowly, so the copy would share this file's output
            // list; assigning a cloned list through the property also sets that list's Parent to
            // the copy.
            domCldataFile lObj = base.Clone() as domCldataFile;
            lObj.OutputFiles = m_OutputFiles.Clone() as domOutputFileList;
            return lObj;
        }

        public override eContext Context { get { return eContext.CLDATA_FILE; } }

        public override eFileType FileType { get { return eFileType.CLDATA_FILE; } }

        public domSession ParentSession
        {
            get
            {
                IChild parent = Parent;
                // Returns null when no ancestor is a domSession, and a parent that is not an
                // IChild also ends the walk with null.
                while (parent != null && !(parent is domSession))
                    parent = parent.Parent as IChild;

                return parent as domSession;
            }
        }
    }
}

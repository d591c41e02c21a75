/*
 * Defines the holder interface for cldata file lists and the folder type that groups cldata files
 * and other folders. A folder has no outputs of its own: its OutputFiles view merges the output
 * dictionaries of every file beneath it, gathered recursively. Adding an output throws, removing
 * one does nothing, and cloning rebuilds the child list and the merged view for the copy.
 */
using System;
using System.Collections.Generic;
using Veltelio.Postprocessor.Dom.Fundamental;
using System.Linq;

namespace Veltelio.Postprocessor.Dom.Session
{
    public interface ICldataFileListHolder : IChild
    {
        domCldataFileList CldataFiles { get; }
    }

    public class domCldataFolder : domCldataFileObject, ICldataFileListHolder, IChildRO
    {
        #region Fields

        private domDictionaryMerger<string, domOutputFileBase> m_outputFiles;

        private domCldataFileList m_cldataFileObjectList;

        #endregion Fields

        public domCldataFolder(string a_id, int a_index)
            : base(a_id, a_index)
        {
            m_cldataFileObjectList = new domCldataFileList();
            m_cldataFileObjectList.Parent = this;

            // The merger receives the enumerable from GetCollectionsOfOutputFiles, which reads
            // this folder's child list, so that list must exist first.
            m_outputFiles = new domDictionaryMerger<string, domOutputFileBase>(GetCollectionsOfOutputFiles());
        }

        public override bool IsFolder
        {
            get { return true; }
        }

        #region Methods

        public IEnumerable<IDictionary<string, domOutputFileBase>> GetCollectionsOfOutputFiles()
        {
            // Nested folders come first, depth-first, followed by the output lists of this
            // folder's direct files, each group in the child list's key order.
            foreach (domCldataFolder folder in CldataFiles.Values.Where((o) => o.IsFolder))
            {
                foreach (var c in folder.GetCollectionsOfOutputFiles())
                    yield return c;
            }
            foreach (domCldataFile cldata in CldataFiles.Values.Where((o) => !o.IsFolder))
                yield return cldata.OutputFiles;
        }

        #endregion Methods

        #region Properties

        public IDictionary<string, domOutputFileBase> OutputFiles
        {
            get { return m_outputFiles; }
        }

        #endregion Public Properties

        public override void RemoveOutputFile(string a_id)
        { }

        public override void AddOutputFile(domOutputFileBase a_file)
        { throw new Exception("Output file can't be added to a cldata folder"); }

        public override string Name
        {
            get { return Id; }
            // The base Name is only the file-name part of the Id, but here the whole Id is the
            // name; a notification is raised only when the value differs, compared
            // case-sensitively.
            set
            {
                if (Id != value)
                {
                    Id = value;
                    Notify(CreateNotification(eAction.CHANGED, this));
                }
            }
        }

        public domCldataFileList CldataFiles { get { return m_cldataFileObjectList; } }

        public override bool ContainsOutputFile(string a_id)
        {
            // Nested folders answer by checking their own children, so the search covers the whole
            // subtree.
            return m_cldataFileObjectList.Values.Any((o)=>o.ContainsOutputFile(a_id));
        }

        public override void Accept(ISessionVisitor a_visitor)
        {
            if (a_visitor.VisitCldataFolderStart(this))
            {
                m_cldataFileObjectList.Accept(a_visitor);

                a_visitor.VisitCldataFolderEnd(this);
            }
        }

        public override object Clone()
        {
            // The shallow copy would share the child list and the merged view with this folder, so
            // both are replaced and the cloned list is reparented to the copy.
            domCldataFolder lObj = base.Clone() as domCldataFolder;
            lObj.m_cldataFileObjectList = m_cldataFileObjectList.Clone() as domCldataFileList;
            lObj.m_cldataFileObjectList.Parent = lObj;
            lObj.m_outputFiles = new domDictionaryMerger<string, domOutputFileBase>(lObj.GetCollectionsOfOutputFiles());
            return lObj;
        }

        public override eContext Context { get { return eContext.CLDATA_FOLDER; } }

        public override eFileType FileType { get { return eFileType.CLDATA_FOLDER; } }
    }
}

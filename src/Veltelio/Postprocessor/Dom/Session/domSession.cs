/*
 * Holds one post-processing session: its session file on disk, a main option file with an active
 * option file that may be one of its satellites, a list of cldata files and folders, and the
 * output files generated from them. Output files are not stored here; a merging dictionary built
 * over the output dictionaries of every cldata file supplies them. Property setters and saves
 * report changes through the assigned notification manager, and visitors walk the session as
 * start, active option file, cldata list, then end. On finalization, leftover ".tmp" siblings of
 * all listed files are deleted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Veltelio.Postprocessor.CommonResources.Properties;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;
using System.Collections.ObjectModel;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domSession : domElement<object, ISessionVisitor>, IFileList, IFileInfo, ICldataFileListHolder
    {
        internal domSession()
        {
            // GetCollectionsOfOutputFiles is an iterator, so calling it here does not run its
            // body; CldataFiles, still null at this point, is read only when the sequence is
            // enumerated, and the factory assigns it right after construction.
            this.m_outputFiles            = new domDictionaryMerger<string, domOutputFileBase>(this.GetCollectionsOfOutputFiles());
        }

        /// <summary>
        /// Deletes the ".tmp" sibling of every file Files yields (the session itself, the main
        /// option file's files, top-level cldata files and their outputs). Entries without a
        /// FileInfo are skipped.
        /// </summary>
        ~domSession()
        {
            foreach (IFileInfo file in this.Files)
            {
                if (file.File == null)
                    continue;

                domSession.RemoveTemporaryFile(file.File.FullName);
            }
        }

        #region Instance Methods
        /// <summary>
        /// A false return from VisitSessionStart cancels the whole walk, so VisitSessionEnd is not
        /// called either. The option file visited is the active one, not necessarily the main one.
        /// </summary>
        public override void Accept(ISessionVisitor a_visitor)
        {
            if (!a_visitor.VisitSessionStart(this))
            {
                return ;
            }
            a_visitor.VisitOptionFile(this.Optfile);
            m_CldataFileList.Accept(a_visitor);
            a_visitor.VisitSessionEnd(this);
        }
        public void RemoveOutputFilesByOptfileList(IEnumerable<domOptfile> a_optfileList)
        {
            foreach (domOptfile optfile in a_optfileList)
            {
                this.RemoveOutputFilesByOptfile(optfile);
            }
        }
        /// <summary>
        /// Matches are compared with == and copied into a list first, so removing them does not
        /// change the Values sequence while it is still being enumerated.
        /// </summary>
        public void RemoveOutputFilesByOptfile(domOptfile a_optfile)
        {
            foreach (domOutputFileBase output in (new List<domOutputFileBase>(
                this.m_outputFiles.Values.Where((domOutputFileBase o) => o.OptionFile == a_optfile))))
                {
                    this.m_outputFiles.Remove(output.Id);
                }
        }
        /// <summary>
        /// Every exception is swallowed, so a failing delete never escapes; this matters because
        /// the finalizer also calls it.
        /// </summary>
        public static void RemoveTemporaryFile(string a_fileName)
        {
            try
            {
                if (System.IO.File.Exists(a_fileName + ".tmp"))
                {
                    System.IO.File.Delete(a_fileName + ".tmp");
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns false without writing when the path is null or names an existing read-only file.
        /// It does not change File to the new path. After writing it sends a SESSION/COMPARE
        /// notification carrying the session and a PROCESSING/SESSION_SAVED message; exceptions
        /// from the writer propagate.
        /// </summary>
        public bool Save(string a_sPath)
        {
            if (a_sPath == null)
            {
                return false;
            }
            if (this.IsFileReadOnly(a_sPath))
            {
                return false;
            }
            new domSessionWriter().Write(this, a_sPath);
            this.Notify(domNotifier.CreateNotification(eContext.SESSION, eAction.COMPARE, new object[]
			{
				this
			}));
            this.Notify(domNotifier.CreateNotification(eContext.PROCESSING, eAction.SESSION_SAVED, new object[]
			{
				string.Format(Strings.sSessionSaved, a_sPath)
			}));
            return true;
        }
        /// <summary>
        /// Same as Save(string), but writes to the current File.
        /// </summary>
        public bool Save()
        {
            if (this.IsFileReadOnly(this.File.FullName))
            {
                return false;
            }
            new domSessionWriter().Write(this, this.File.FullName);
            this.Notify(domNotifier.CreateNotification(eContext.SESSION, eAction.COMPARE, new object[]
			{
				this
			}));
            this.Notify(domNotifier.CreateNotification(eContext.PROCESSING, eAction.SESSION_SAVED, new object[]
			{
				string.Format(Strings.sSessionSaved, this.File.FullName)
			}));
            return true;
        }
        private bool IsFileReadOnly(FileInfo a_file)
        {
            if (a_file.IsReadOnly)
            {
                this.Notify(domNotifier.CreateNotification(eContext.PROCESSING, eAction.NONE, new object[]
				{
					string.Format(Strings.sFileReadOnly, a_file.FullName)
				}));
                return true;
            }
            return false;
        }
        /// <summary>
        /// A path that does not exist yet counts as writable, so a new session file can be created
        /// there.
        /// </summary>
        private bool IsFileReadOnly(string a_sFile)
        {
            if (!System.IO.File.Exists(a_sFile))
            {
                return false;
            }
            return this.IsFileReadOnly(new FileInfo(a_sFile));
        }
        #endregion

        #region Instance Properties
        private domCldataFileList m_CldataFileList;
        public domCldataFileList CldataFiles
        {
            get
            {
                return this.m_CldataFileList;
            }
            // Sets the Parent back-reference so the list points at this session.
            internal set
            {
                this.m_CldataFileList = value;
                this.m_CldataFileList.Parent = this;
            }
        }

        public int Index
        {
            get;
            set;
        }

        private INotifier m_NotificationManager;
        public INotifier NotificationManager
        {
            get
            {
                return this.m_NotificationManager;
            }
            // The change notification goes to the new manager, since it is assigned first. Only
            // the main option file receives the manager here; an active satellite gets it through
            // ActivateOptfile.
            set
            {
                this.m_NotificationManager = value;
                this.Notify(base.CreateNotification(eAction.OBJECT_CHANGED, new object[]
				{
					this
				}));
                if (this.m_Optfile != null)
                {
                    this.m_Optfile.NotificationManager = value;
                }
            }
        }

        private System.IO.FileInfo m_file;
        public System.IO.FileInfo File
        {
            get
            {
                return this.m_file;
            }
            // Assigning the same instance, or a FileInfo whose full path differs only in letter
            // case, changes nothing and raises no OBJECT_CHANGED.
            set
            {
                if (this.m_file == value)
                {
                    return;
                }
                if (this.m_file != null && value != null && this.m_file.FullName.ToLowerInvariant() == value.FullName.ToLowerInvariant())
                {
                    return;
                }
                this.m_file = value;
                this.Notify(base.CreateNotification(eAction.OBJECT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        /// <summary>
        /// File name without extension, e.g. C:\work\part1.xyz gives "part1". It is null while File
        /// is null.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.File == null)
                {
                    return null;
                }
                return System.IO.Path.GetFileNameWithoutExtension(this.File.Name);
            }
        }

        /// <summary>
        /// Does nothing when the option file is already active. A satellite being switched away
        /// from has its notification manager cleared so it stops reporting; the main option file
        /// keeps its manager.
        /// </summary>
        public void ActivateOptfile(domOptfile a_optfile)
        {
            if (this.m_activeOptfile != a_optfile)
            {
                if (this.m_activeOptfile != null && this.m_activeOptfile.IsSatellite)
                {
                    this.m_activeOptfile.NotificationManager = null;
                }
                this.m_activeOptfile = a_optfile;
                this.m_activeOptfile.Activate(this.NotificationManager);
            }
        }

        /// <summary>
        /// m_Optfile is the main option file; m_activeOptfile is whichever one is active, either
        /// the main one or one of its satellites.
        /// </summary>
        protected domOptfile m_Optfile;
        protected domOptfile m_activeOptfile;
        public domOptfile OptfileMain
        {
            get
            {
                return this.m_Optfile;
            }
        }

        /// <summary>
        /// Reads return the active option file, while writes replace the main one and make it
        /// active, so a read after a write returns the new main file.
        /// </summary>
        public domOptfile Optfile
        {
            get
            {
                return this.m_activeOptfile;
            }
            set
            {
                this.m_Optfile = value;
                this.m_Optfile.Parent = this;
                this.ActivateOptfile(this.m_Optfile);
                this.Notify(base.CreateNotification(eAction.OPTFILE_CHANGED, new object[]
				{
					this
				}));
            }
        }

        /// <summary>
        /// replace optfile with new instance [a_optFile] 
        /// cancel output files [m_outputFiles]
        /// sat optfile can be found by Name : optfileSat.Name == a_optFile.Name
        /// </summary>
        /// <param name="a_optFile">new optfile</param>
        public void ReloadOptfile(domOptfile a_optFile)
        {
            // All output files are dropped first, because they refer to the old option file
            // instance.
            this.m_outputFiles.Clear();
            this.m_Optfile = a_optFile;
            this.m_Optfile.Parent = this;

            var optfile = a_optFile;
            // Example: satellite "B" is active and the new main file is named "A". A satellite of
            // "A" named "B" is activated if one exists; otherwise "A" itself becomes active.
            if (m_activeOptfile.IsSatellite)
            {
                var nameOfactive = this.m_activeOptfile.Name;
                if (nameOfactive != this.m_Optfile.Name)
                {
                    foreach (var newSat in this.m_Optfile.OptfileSatellites.Values)
                        if (newSat.Name == nameOfactive)
                        {
                            optfile = newSat;
                            break;
                        }
                }
            }

            ActivateOptfile(optfile);
            m_Optfile.NotificationManager = NotificationManager;
        }

        /// <summary>
        /// Flags every output for reprocessing, then sends STARTING with no arguments.
        /// </summary>
        public void ForceNeedReprocessAll()
        {
            foreach (var output in this.OutputFiles.Values)
            {
                output.NeedReprocess = true;
            }
            this.Notify(this.CreateNotification(eAction.STARTING, new object[0]));
        }

        
        private string m_OutputExtension = "tap";
        public string OutputExtension
        {
            get
            {
                return this.m_OutputExtension;
            }
            // Null falls back to the default "tap"; an empty string is kept as is. Like the other
            // output-format setters, it notifies even when the value does not change.
            set
            {
                if (value == null)
                {
                    value = "tap";
                }
                this.m_OutputExtension = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private string m_OutputFolder = string.Empty;
        public string OutputFolder
        {
            get
            {
                return this.m_OutputFolder;
            }
            set
            {
                this.m_OutputFolder = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private string m_OutputNameTemplate = "%cldata_%optfile";
        public string OutputNameTemplate
        {
            get
            {
                return this.m_OutputNameTemplate;
            }
            // Null or empty throws; the default is "%cldata_%optfile".
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("Value for OutputNameTemplate can't be null or empty string.");
                }
                this.m_OutputNameTemplate = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private Collection<domCldataFile> m_SelectionList = new Collection<domCldataFile>();
        /// <summary>
        /// A single collection for the session's lifetime; callers change its contents directly,
        /// and no notification is raised.
        /// </summary>
        public Collection<domCldataFile> SelectionList
        {
            get
            {
                return this.m_SelectionList;
            }
        }

        private eSessionType m_Type;
        public eSessionType Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_Type = value;
                this.Notify(base.CreateNotification(eAction.OBJECT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private bool m_UseCldataFolder = true;
        public bool UseCldataFolder
        {
            get
            {
                return this.m_UseCldataFolder;
            }
            set
            {
                this.m_UseCldataFolder = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private bool m_bUseOptfileOutputNameTemplate = true;
        public bool UseOptfileOutputNameTemplate
        {
            get
            {
                return this.m_bUseOptfileOutputNameTemplate;
            }
            set
            {
                this.m_bUseOptfileOutputNameTemplate = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        private bool m_UseOptfileExtension = true;
        public bool UseOptfileExtension
        {
            get
            {
                return this.m_UseOptfileExtension;
            }
            set
            {
                this.m_UseOptfileExtension = value;
                this.Notify(base.CreateNotification(eAction.OUTPUT_FORMAT_CHANGED, new object[]
				{
					this
				}));
            }
        }

        #endregion

        #region IDomElement Members

        /// <summary>
        /// MemberwiseClone is shallow, so the clone first shares every reference. It then gets its
        /// own cloned cldata list, whose Parent the setter points at the clone, and a new merger
        /// over that list. The selection list and the option files stay shared.
        /// </summary>
        public override object Clone()
        {
            var lObj = base.MemberwiseClone() as domSession;
            lObj.CldataFiles = m_CldataFileList.Clone() as domCldataFileList;
            lObj.m_outputFiles = new domDictionaryMerger<string, domOutputFileBase>(lObj.GetCollectionsOfOutputFiles());
            return lObj;
        }

        #endregion

        #region INotifier Members

        public override void Notify(INotification a_notification)
        {
            domNotifier.NotifyAddressee(this.m_NotificationManager, a_notification);
        }

        #endregion

        #region domElement Members

        public override eContext Context
        {
            get { return eContext.SESSION; }
        }

        #endregion

        #region IFileList Members

        private domDictionaryMerger<string, domOutputFileBase> m_outputFiles;
        public IDictionary<string, domOutputFileBase> OutputFiles
        {
            get { return this.m_outputFiles; }
        }

        /// <summary>
        /// Searches the active option file's satellites by Id, ignoring case under the current
        /// culture. With no match, including a null id, the active option file itself is returned.
        /// </summary>
        public domOptfile FindOptFile(string a_id)
        {
            return this.Optfile.OptfileSatellites.Values.FirstOrDefault(o => o.Id.Equals(a_id, StringComparison.CurrentCultureIgnoreCase)) ?? this.Optfile;
        }

        /// <summary>
        /// Lazily yields only the outputs of type T.
        /// </summary>
        public IEnumerable<IFileInfo> GetAllOutputFiles<T>() where T : domOutputFileBase
        {
            foreach (var output in this.OutputFiles.Values)
            {
                if (output is T)
                {
                    yield return output;
                }
            }
        }

        /// <summary>
        /// Output dictionaries of folders come first, gathered recursively through each folder,
        /// followed by the dictionary of each top-level cldata file.
        /// </summary>
        private IEnumerable<IDictionary<string, domOutputFileBase>> GetCollectionsOfOutputFiles()
        {
            foreach (domCldataFolder folder in this.CldataFiles.Values.Where(o => o.IsFolder))
            {
                foreach (var collection in folder.GetCollectionsOfOutputFiles())
                {
                    yield return collection;
                }
            }

            foreach (domCldataFile cldataFile in this.CldataFiles.Values.Where(o => !o.IsFolder))
            {
                yield return cldataFile.OutputFiles;
            }
        }

        /// <summary>
        /// The session comes first, then the main option file's files (only when an active option
        /// file is set), then each top-level cldata file followed by its outputs. Entries flagged
        /// as folders are skipped along with their contents.
        /// </summary>
        public IEnumerable<IFileInfo> Files
        {
            get
            {
                yield return this;
                if (this.Optfile != null)
                {
                    foreach (var file in this.OptfileMain.Files)
                    {
                        yield return file;
                    }
                }

                foreach (domCldataFile cldataFile in this.CldataFiles.Values.Where(o => !o.IsFolder))
                {
                    yield return cldataFile;
                    foreach (var output in cldataFile.OutputFiles.Values)
                    {
                        yield return output;
                    }
                }
            }
        }

        public eFileType FileType
        {
            get { return eFileType.SESSION ; }
        }

        #endregion
    }
}

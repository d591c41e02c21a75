/*
 * Keeps the cldata files and folders of one holder, keyed by id, and keeps each entry's Index as a
 * dense display position. Inserting an entry shifts later entries up and removing one shifts them
 * down. Files flattens nested folders, and Accept visits entries in Index order rather than key
 * order.
 */
using System;
using System.Collections.Generic;
using Veltelio.Postprocessor.Dom.Fundamental;
using System.Linq;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domCldataFileList : domFileListBase<domCldataFileObject, ICldataFileListHolder>
    {
        public domCldataFileList()
        {
            m_preAdd += o =>
            {
                // Example with indices 0, 1, 2 (Count 3): adding at Index 1 moves the old 1 and 2
                // to 2 and 3, while adding at Index 7 is clamped to 3 and shifts nothing.
                o.Index = Math.Max(Math.Min(o.Index, Count), 0);
                foreach (var c in m_sortedList.Values.Where((c) => c.Index >= o.Index))
                {
                    c.Index = c.Index + 1;
                    c.Index = Math.Min(c.Index, this.Count);
                }
                return true;
            };
            m_postRemove += o =>
            {
                // Entries at or after the removed Index move down by one, floored at 0, and the
                // removed entry is reset to Index 0.
                foreach (var c in m_sortedList.Values.Where((c) => c.Index >= o.Index))
                {
                    c.Index = c.Index - 1;
                    c.Index = Math.Max(c.Index, 0);
                }
                o.Index = 0;
            };
        }

        public domCldataFile FindFile(String a_id)
        {
            // Matches ids ignoring case and searches nested folders through Files; First throws
            // InvalidOperationException when nothing matches.
            return Files.First((o) => o.Id.ToLowerInvariant() == a_id.ToLowerInvariant());
        }

        protected override void AssignActions()
        {
            base.AssignActions();

            m_postRemove += a_file =>
                {
                    // Folders have no output files of their own; for a cldata file, each output
                    // file key is passed to domSession.RemoveTemporaryFile.
                    if (a_file.IsFolder)
                        return;
                    foreach (String sPath in ((a_file as domCldataFile).OutputFiles.Keys))
                        domSession.RemoveTemporaryFile(sPath);
                };
        }

        public virtual string DefaultName
        {
            get
            {
                return "Folder";
            }
        }

        public bool ContainsName(string a_name)
        {
            return m_sortedList.ContainsKey(a_name);
        }

        public IEnumerable<domCldataFile> Files
        {
            get
            {
                foreach (domCldataFileObject file in Values)
                {
                    if (file.IsFolder)
                    {
                        foreach (domCldataFile cldataFile in ((file as domCldataFolder).CldataFiles.Files))
                            yield return cldataFile;
                    }
                    else
                        yield return file as domCldataFile;
                }
            }
        }

        public override void Accept(ISessionVisitor a_visitor)
        {
            // Copying before sorting lets a visitor change this list without breaking the
            // enumeration.
            foreach (domCldataFileObject item in new List<domCldataFileObject>(Values).OrderBy((o) => o.Index))
            {
                item.Accept(a_visitor);
            }
        }

        public override object Clone()
        {
            return domCloner.CloneMapList<domCldataFileList, domCldataFileObject>(this);
        }

        public override eContext Context { get { return eContext.CLDATA_FILE; } }
    }
}

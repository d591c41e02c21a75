/*
 * Holds the output files of one cldata file, keyed by id. Adding an output can replace an existing
 * one in the same slot, while removing an output or finalizing the list passes file paths to
 * domSession.RemoveTemporaryFile.
 */
using System;
using Veltelio.Postprocessor.Dom.Fundamental;
using System.Collections.Generic;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domOutputFileList : domFileListBase<domOutputFileBase, domCldataFile>
    {
        #region Constructors

        public domOutputFileList() { }

        ~domOutputFileList()
        {
            foreach (String sPath in m_sortedList.Keys)
                domSession.RemoveTemporaryFile(sPath);
        }

        #endregion Constructors

        protected override void AssignActions()
        {
            base.AssignActions();
            m_postRemove += delegate(domOutputFileBase a_output)
            {
                domSession.RemoveTemporaryFile(a_output.File.FullName);
            };

            m_preAdd += delegate(domOutputFileBase a_output)
            {
                // An output with the same runtime type, the same OptionFile reference and the same
                // SplitPart fills the same slot. The newcomer takes its BackupName, and the old
                // output is detached and announced as REPLACED before it is taken out of
                // m_sortedList. The add then goes ahead.
                foreach (domOutputFileBase my_output in Values)
                {
                    if (my_output.GetType() == a_output.GetType() && my_output.OptionFile == a_output.OptionFile
                        && my_output.SplitPart == a_output.SplitPart)
                    {
                        a_output.Parent = this;
                        a_output.BackupName = my_output.BackupName;
                        this[my_output.Id].Parent = null;

                        base.Notify(base.CreateNotification(eAction.REPLACED, this[my_output.Id], a_output));
                        base.m_sortedList.Remove(my_output.Id);
                        return true;
                    }
                }
                // With no slot match, the add proceeds only if no output already uses this Id.
                return !ContainsKey(a_output.Id);
            };
        }

        public override void Accept(ISessionVisitor a_visitor)
        {
            // Visiting a copy lets visitors add or replace outputs without breaking the
            // enumeration.
            foreach (domOutputFileBase output in new List<domOutputFileBase>(Values))
            {
                output.Accept(a_visitor);
            }
        }

        public override object Clone()
        {
            return domCloner.CloneMapList<domOutputFileList, domOutputFileBase>(this);
        }

        public override eContext Context { get { return eContext.OUTPUT_FILE_NORMAL; } }
    }
}

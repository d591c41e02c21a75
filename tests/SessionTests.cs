/*
 * Unit tests of the session model, covering default settings and their notifications, index
 * shifting in cldata lists, nested folders with lookup, visit order and renaming, replacement and
 * backup of output files, the session-wide output view and clone independence. Each test builds
 * its own session from the factory. The cldata paths lie in a fresh temporary folder, and most of
 * them are never created on disk. A few tests attach a NotificationRecorder to check which context
 * and action pairs get sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Session;
using Xunit;

namespace Veltelio.Postprocessor.Dom.Tests
{
    public class SessionTests
    {
        private readonly domSessionFactory m_factory = domFactory<domSessionFactory>.Instance;
        private readonly string m_folder = TestFiles.NewFolder();

        /// <summary>
        /// Only a path is built and no file is written. The default index 0 inserts at the front of
        /// the list the file is added to.
        /// </summary>
        private domCldataFile Cldata(string a_name, int a_index = 0)
        {
            return m_factory.CreateCldataFile(Path.Combine(m_folder, a_name), a_index);
        }

        /// <summary>
        /// Records folder and file names in the order the session walk reaches them. Both start
        /// hooks return true, and the test expects nested contents to be reached.
        /// </summary>
        private class NameRecorder : domSessionVisitor
        {
            public readonly List<string> Names = new List<string>();

            public override bool VisitCldataFolderStart(domCldataFolder a_folder) { Names.Add(a_folder.Name); return true; }

            public override bool VisitCldataFileStart(domCldataFile a_cldata) { Names.Add(a_cldata.Name); return true; }
        }

        [Fact]
        public void NewSessionHasDefaultsAndNotifiesSettingChanges()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            NotificationRecorder lRecorder = new NotificationRecorder();
            lSession.NotificationManager = lRecorder;

            Assert.Equal("tap", lSession.OutputExtension);
            Assert.Equal("%cldata_%optfile", lSession.OutputNameTemplate);
            Assert.Equal(eSessionType.FILE, lSession.Type);
            lSession.OutputExtension = "nc";
            Assert.True(lRecorder.Has(eContext.SESSION, eAction.OUTPUT_FORMAT_CHANGED));
            // Assigning null is expected to restore the default "tap".
            lSession.OutputExtension = null;
            Assert.Equal("tap", lSession.OutputExtension);
            // An empty name template is rejected with a plain Exception.
            Assert.Throws<Exception>(() => lSession.OutputNameTemplate = "");
        }

        [Fact]
        public void CldataIndexesShiftOnAddAndRemove()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            domCldataFile lA = Cldata("a.cl"), lB = Cldata("b.cl"), lC = Cldata("c.cl", 99);
            lSession.CldataFiles.Add(lA);
            lSession.CldataFiles.Add(lB);
            lSession.CldataFiles.Add(lC);
            // Trace: A goes in at 0 (A=0), then B at 0 pushes A to 1. C asks for 99 and lands at
            // the end, index 2, giving {1,0,2}.
            Assert.Equal(new[] { 1, 0, 2 }, new[] { lA.Index, lB.Index, lC.Index });

            // Removing B (index 0) shifts A to 0 and C to 1, and detaches B from its list.
            lSession.CldataFiles.Remove(lB.Id);
            Assert.Equal(new[] { 0, 1 }, new[] { lA.Index, lC.Index });
            Assert.Null(lB.Parent);
        }

        [Fact]
        public void FoldersNestAreFoundAndRenamed()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            domCldataFolder lFolder = m_factory.CreateCldataFolder("Folder", 1);
            domCldataFolder lInner = m_factory.CreateCldataFolder("Inner");
            domCldataFile lLoose = Cldata("loose.cl"), lDeep = Cldata("deep.cl");
            lSession.CldataFiles.Add(lLoose);
            lSession.CldataFiles.Add(lFolder);
            lFolder.CldataFiles.Add(lInner);
            lInner.CldataFiles.Add(lDeep);

            // Files flattens the tree into cldata files only, in list order and depth first, and
            // leaves out folders.
            Assert.Equal(new[] { lLoose, lDeep }, lSession.CldataFiles.Files);
            // Lookup by Id is expected to ignore case.
            Assert.Same(lDeep, lSession.CldataFiles.FindFile(lDeep.Id.ToUpperInvariant()));
            Assert.Same(lSession, lDeep.ParentSession);

            NameRecorder lVisitor = new NameRecorder();
            domCldataFile lFirst = Cldata("first.cl");
            // Added at index 0, first.cl comes before loose.cl in the visit.
            lSession.CldataFiles.Add(lFirst);
            lSession.Accept(lVisitor);
            // A folder's name is recorded before the entries it contains.
            Assert.Equal(new[] { "first.cl", "loose.cl", "Folder", "Inner", "deep.cl" }, lVisitor.Names);

            // Clearing loose.cl's file and then pointing it at first.cl's path must not displace
            // first.cl under that key. It must also not change the three top-level entries:
            // first.cl, loose.cl and Folder.
            lLoose.File = null;
            lLoose.File = new FileInfo(lFirst.Id);
            Assert.Same(lFirst, lSession.CldataFiles[lFirst.Id]);
            Assert.Equal(3, lSession.CldataFiles.Count);

            // Renaming a folder is expected to rekey it, so the new name is found
            // case-insensitively and the old key is gone.
            lFolder.Name = "Renamed";
            Assert.True(lSession.CldataFiles.ContainsName("renamed"));
            Assert.False(lSession.CldataFiles.ContainsKey("Folder"));
            // Handing the folder the output file that deep.cl's AddOutputFile returned is expected
            // to throw.
            Assert.Throws<Exception>(() => lFolder.AddOutputFile(lDeep.AddOutputFile(Path.Combine(m_folder, "deep.tap"), lSession.Optfile, false)));
        }

        [Fact]
        public void OutputOfSameKindOptfileAndPartReplacesTheOld()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            NotificationRecorder lRecorder = new NotificationRecorder();
            lSession.NotificationManager = lRecorder;
            domCldataFile lCldata = Cldata("a.cl");
            lSession.CldataFiles.Add(lCldata);
            domOutputFileNormal lOld = lCldata.AddOutputFile(Path.Combine(m_folder, "a1.tap"), lSession.Optfile, false);
            lOld.BackupName = "a1.tap.tmp";
            domOutputFileDebug lDebug = lCldata.AddOutputFileDebug(Path.Combine(m_folder, "a1.dbg"), lSession.Optfile, false);

            // A second normal output for the same option file replaces the first one, while the
            // debug output stays.
            domOutputFileNormal lNew = lCldata.AddOutputFile(Path.Combine(m_folder, "a2.tap"), lSession.Optfile, false);
            Assert.Equal(new domOutputFileBase[] { lNew, lDebug }, lCldata.OutputFiles.Values.OrderBy(o => o.IsDebug));
            // The replacement inherits the old output's backup name, and the old output is
            // detached.
            Assert.Equal("a1.tap.tmp", lNew.BackupName);
            Assert.Null(lOld.Parent);
            // Exactly one REPLACED notification is expected, carrying the old and new outputs in
            // that order.
            INotification lReplaced = lRecorder.Received.Single(o => o.Action == eAction.REPLACED);
            Assert.Equal(new object[] { lOld, lNew }, lReplaced.Arguments);

            // In a standalone list keyed by Id, a debug file with the same Id as an existing
            // normal one is not added, and the normal file stays.
            domOutputFileList lOther = new domOutputFileList();
            lOther.Add(m_factory.CreateOutputFileNormal(lNew.Id, null));
            lOther.Add(m_factory.CreateOutputFileDebug(lNew.Id, null));
            Assert.Single(lOther);
            Assert.False(lOther.Values.Single().IsDebug);
        }

        [Fact]
        public void BackupAndRemoveHandleTheTmpFile()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            domCldataFile lCldata = Cldata("a.cl");
            lSession.CldataFiles.Add(lCldata);
            // The file is created on disk because Backup renames it.
            string lPath = TestFiles.NewFile(m_folder, "a.tap");
            domOutputFileNormal lOutput = lCldata.AddOutputFile(lPath, lSession.Optfile, false);

            // Backup renames the output to its path plus ".tmp" and records that name.
            lOutput.Backup();
            Assert.Equal(lPath + ".tmp", lOutput.BackupName);
            Assert.False(File.Exists(lPath));
            Assert.True(File.Exists(lPath + ".tmp"));

            // Removing the output is expected to delete the .tmp file as well.
            lCldata.RemoveOutputFile(lOutput.Id);
            Assert.False(File.Exists(lPath + ".tmp"));
            Assert.Empty(lCldata.OutputFiles);
        }

        [Fact]
        public void SessionViewsEveryOutputFile()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            NotificationRecorder lRecorder = new NotificationRecorder();
            lSession.NotificationManager = lRecorder;
            domCldataFolder lFolder = m_factory.CreateCldataFolder("Folder");
            domCldataFile lLoose = Cldata("loose.cl"), lInFolder = Cldata("in.cl");
            // The folder is added before loose.cl, both at index 0, so the folder ends up second.
            lSession.CldataFiles.Add(lFolder);
            lSession.CldataFiles.Add(lLoose);
            lFolder.CldataFiles.Add(lInFolder);
            var lOptfile = TestFiles.Optfile(m_folder);
            lLoose.AddOutputFile(Path.Combine(m_folder, "loose.tap"), lSession.Optfile, false);
            lLoose.AddOutputFileDebug(Path.Combine(m_folder, "loose.dbg"), lOptfile, false);
            lInFolder.AddOutputFile(Path.Combine(m_folder, "in.tap"), lOptfile, false);

            // The session view spans outputs of all cldata files, including those inside folders.
            // The folder's own view holds only in.tap.
            Assert.Equal(3, lSession.OutputFiles.Count);
            Assert.Single(lFolder.OutputFiles);
            Assert.Single(lSession.GetAllOutputFiles<domOutputFileDebug>());

            // Every output is flagged for reprocessing, and notifications are expected both per
            // output and as a session STARTING action.
            lSession.ForceNeedReprocessAll();
            Assert.All(lSession.OutputFiles.Values, o => Assert.True(o.NeedReprocess));
            Assert.True(lRecorder.Has(eContext.OUTPUT_FILE_NORMAL, eAction.NEED_REPROCESS_CHANGED));
            Assert.True(lRecorder.Has(eContext.SESSION, eAction.STARTING));

            // This removes the outputs made with lOptfile, which are loose.dbg and in.tap, and
            // keeps loose.tap, which was made with the session's default option file.
            lSession.RemoveOutputFilesByOptfileList(new List<Optfile.domOptfile> { lOptfile });
            Assert.Equal(new[] { "loose.tap" }, lSession.OutputFiles.Values.Select(o => o.Name));
            Assert.Empty(lInFolder.OutputFiles);
            // The session-wide view is read-only, so Add throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => lSession.OutputFiles.Add("x", null));
        }

        [Fact]
        public void CloneHasItsOwnListInTheSameOrder()
        {
            domSession lSession = m_factory.CreateSession("none.pmp");
            lSession.CldataFiles.Add(Cldata("c.cl"));
            // The indexes 0, 1, 2 and 3 append in turn, so the list order is c, b, a, Folder.
            lSession.CldataFiles.Add(Cldata("b.cl", 1));
            lSession.CldataFiles.Add(Cldata("a.cl", 2));
            domCldataFolder lFolder = m_factory.CreateCldataFolder("Folder", 3);
            lSession.CldataFiles.Add(lFolder);
            domCldataFile lIn = Cldata("in.cl");
            lFolder.CldataFiles.Add(lIn);
            lIn.AddOutputFile(Path.Combine(m_folder, "in.tap"), lSession.Optfile, false);
            // FindFile locates a.cl by its full path so it can get the second output.
            lSession.CldataFiles.FindFile(Path.Combine(m_folder, "a.cl")).AddOutputFile(Path.Combine(m_folder, "a.tap"), lSession.Optfile, false);

            // The clone must keep the index order and own a list whose parent is the clone itself.
            domSession lClone = (domSession)lSession.Clone();
            Func<domSession, IEnumerable<string>> lOrder = s => s.CldataFiles.Values.OrderBy(o => o.Index).Select(o => o.Name);
            Assert.Equal(new[] { "c.cl", "b.cl", "a.cl", "Folder" }, lOrder(lClone));
            Assert.Same(lClone, lClone.CldataFiles.Parent);

            // Changing the clone's cldata list and output view must leave the original with 4
            // entries and 2 outputs, a.tap and in.tap.
            lClone.CldataFiles.Add(Cldata("d.cl"));
            lClone.OutputFiles.Clear();
            Assert.Equal(4, lSession.CldataFiles.Count);
            Assert.Equal(2, lSession.OutputFiles.Count);
        }
    }
}

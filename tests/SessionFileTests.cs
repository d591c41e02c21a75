/*
 * Checks saving and reading of session files. The tests cover a Save that writes the file and
 * sends notifications, a Save that is refused on a read-only file or a null path, and a round trip
 * through domSessionReader27. That round trip compares the settings, the cldata tree, the active
 * satellite and every output file.
 */
using System.IO;
using System.Linq;
using Veltelio.Postprocessor.CommonResources.Properties;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Session;
using VeltelioTypes;
using Xunit;

namespace Veltelio.Postprocessor.Dom.Tests
{
    public class SessionFileTests
    {
        private readonly domSessionFactory m_factory = domFactory<domSessionFactory>.Instance;
        private readonly string m_folder = TestFiles.NewFolder();
        private readonly NotificationRecorder m_recorder = new NotificationRecorder();

        /// <summary>
        /// Each call gives a session wired to the shared recorder, so the assertions can inspect
        /// its notifications.
        /// </summary>
        private domSession NewSession()
        {
            domSession lSession = m_factory.CreateSession(Path.Combine(m_folder, "new.pmp"));
            lSession.NotificationManager = m_recorder;
            return lSession;
        }

        [Fact]
        public void SaveWritesAndNotifies()
        {
            string lPath = Path.Combine(m_folder, "s.pmp");
            Assert.True(NewSession().Save(lPath));
            Assert.True(File.Exists(lPath));
            // The test expects a SESSION notification with action COMPARE during Save.
            Assert.True(m_recorder.Has(eContext.SESSION, eAction.COMPARE));
            // The PROCESSING notification must carry, as its first argument, sSessionSaved
            // formatted with the path.
            Assert.Equal(string.Format(Strings.sSessionSaved, lPath), m_recorder.Received.Single(o => o.Action == eAction.SESSION_SAVED && o.Context == eContext.PROCESSING).Arguments[0]);

            domSession lRead = new domSessionReader27(m_recorder).Read(lPath);
            Assert.Same(m_recorder, lRead.NotificationManager);
            lRead.OutputExtension = "nc";
            // Save without a path writes back to the file the session was read from; the second
            // read proves the new extension was stored.
            Assert.True(lRead.Save());
            Assert.Equal("nc", new domSessionReader27().Read(lPath).OutputExtension);
        }

        [Fact]
        public void SaveIsRefusedOnAReadOnlyFileOrNoPath()
        {
            string lPath = TestFiles.NewFile(m_folder, "ro.pmp");
            new FileInfo(lPath).IsReadOnly = true;
            domSession lSession = NewSession();

            Assert.False(lSession.Save(lPath));
            // The text checked here shows that the refused Save wrote nothing.
            Assert.Equal("ro.pmp", File.ReadAllText(lPath));
            Assert.Equal(string.Format(Strings.sFileReadOnly, lPath), m_recorder.Received.Single(o => o.Context == eContext.PROCESSING).Arguments[0]);
            // A null path is refused as well; the test checks only the false result.
            Assert.False(lSession.Save(null));
            // Clears the flag again so the file can be changed or deleted later.
            new FileInfo(lPath).IsReadOnly = false;
        }

        [Fact]
        public void ReadGivesBackWhatWasSaved()
        {
            domSession lSession = NewSession();
            lSession.Optfile = TestFiles.Optfile(m_folder);
            Optfile.domOptfile lSat1 = lSession.FindOptFile("mill-s1"), lSat2 = lSession.FindOptFile("mill-s2");
            lSession.OutputFolder = "out";
            lSession.OutputNameTemplate = "%cldata";
            lSession.UseCldataFolder = false;
            // lB and the folder get index 1, while lA and lC take the index that CreateCldataFile
            // gives by default.
            domCldataFile lA = m_factory.CreateCldataFile(Path.Combine(m_folder, "a.cl")), lB = m_factory.CreateCldataFile(Path.Combine(m_folder, "b.cl"), 1);
            domCldataFile lC = m_factory.CreateCldataFile(Path.Combine(m_folder, "c.cl"));
            domCldataFolder lFolder = m_factory.CreateCldataFolder("Folder", 1);
            lB.Type = eCldataType.BINARY;
            lSession.CldataFiles.Add(lA);
            lSession.CldataFiles.Add(lB);
            lSession.CldataFiles.Add(lFolder);
            lFolder.CldataFiles.Add(lC);
            lA.AddOutputFile(Path.Combine(m_folder, "a1.tap"), lSat1, false);
            lA.AddOutputFile(Path.Combine(m_folder, "a2.tap"), lSat2, true);
            // A debug output tied to the main option file, marked for reprocessing, checks that
            // the IsDebug and NeedReprocess flags survive the round trip.
            lA.AddOutputFileDebug(Path.Combine(m_folder, "a.dbg"), lSession.OptfileMain, false).NeedReprocess = true;
            lC.AddOutputFile(Path.Combine(m_folder, "c.tap"), lSat1, false).SplitPart = 2;
            lSession.ActivateOptfile(lSat2);
            string lPath = Path.Combine(m_folder, "s.pmp");
            lSession.Save(lPath);

            domSession lRead = new domSessionReader27().Read(lPath);
            Assert.Equal(lPath, lRead.File.FullName);
            // UseOptfileExtension is never set here, so true is the value the session starts with.
            // "Mill-s2" is the stored Id of the active satellite that was found as "mill-s2".
            Assert.Equal(new object[] { "out", "%cldata", false, true, "Mill-s2" },
                new object[] { lRead.OutputFolder, lRead.OutputNameTemplate, lRead.UseCldataFolder, lRead.UseOptfileExtension, lRead.Optfile.Id });
            Assert.Equal(lSession.CldataFiles.Values.Select(o => o.Id + o.Index + o.IsFolder), lRead.CldataFiles.Values.Select(o => o.Id + o.Index + o.IsFolder));
            Assert.Equal(eCldataType.BINARY, lRead.CldataFiles.FindFile(lB.Id).Type);
            // Files of both sessions must list the same Ids in the same order.
            Assert.Equal(lSession.CldataFiles.Files.Select(o => o.Id), lRead.CldataFiles.Files.Select(o => o.Id));
            System.Func<domOutputFileBase, string> lDescribe = o => string.Join("|", o.Id, o.IsDebug, o.OptionFile.Id, o.SplitPart, o.HasError, o.NeedReprocess);
            // Both sides are sorted, so only the set of described outputs has to match, not their
            // order.
            Assert.Equal(lSession.OutputFiles.Values.Select(lDescribe).OrderBy(o => o), lRead.OutputFiles.Values.Select(lDescribe).OrderBy(o => o));
        }
    }
}

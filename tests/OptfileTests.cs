/*
 * Checks how a session holds its option files. The tests cover the none option file of a new
 * session, the notification and parent sent when an option file is set, and activation of
 * satellites with the hand-over of the notifier. They also cover a reload that keeps the active
 * satellite, and a Save that CreateOptfile reads back.
 */
using System.IO;
using System.Linq;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.Dom.Session;
using Xunit;

namespace Veltelio.Postprocessor.Dom.Tests
{
    public class OptfileTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder, session and
        /// recorder.
        /// </summary>
        private readonly string m_folder = TestFiles.NewFolder();
        private readonly domSession m_session = domFactory<domSessionFactory>.Instance.CreateSession("none.pmp");
        private readonly NotificationRecorder m_recorder = new NotificationRecorder();

        public OptfileTests()
        {
            m_session.NotificationManager = m_recorder;
        }

        [Fact]
        public void NewSessionHasTheNoneOptfile()
        {
            Assert.True(m_session.Optfile.IsNone);
            Assert.Null(m_session.Optfile.File);
        }

        [Fact]
        public void SettingTheOptfileNotifiesAndHandsOnTheManager()
        {
            domOptfile lOptfile = TestFiles.Optfile(m_folder);
            m_session.Optfile = lOptfile;

            // The test expects setting the Optfile to notify with context SESSION and action
            // OPTFILE_CHANGED.
            Assert.True(m_recorder.Has(eContext.SESSION, eAction.OPTFILE_CHANGED));
            Assert.Same(m_recorder, lOptfile.NotificationManager);
            Assert.Same(m_session, lOptfile.Parent);
            // The test expects satellites to be kept in the order they were read.
            Assert.Equal(new[] { "Sat1", "Sat2" }, lOptfile.OptfileSatellites.Values.Select(o => o.Name));
            Assert.All(lOptfile.OptfileSatellites.Values, o => Assert.True(o.IsSatellite));
        }

        [Fact]
        public void ActivatingASatelliteDetachesTheOneBefore()
        {
            m_session.Optfile = TestFiles.Optfile(m_folder);
            // "MILL-S1" and "mill-s2" are both found, so the test relies on FindOptFile ignoring
            // case.
            domOptfile lSat1 = m_session.FindOptFile("MILL-S1"), lSat2 = m_session.FindOptFile("mill-s2");
            // An unknown Id gives the main option file while no satellite is active.
            Assert.Same(m_session.OptfileMain, m_session.FindOptFile("unknown"));

            m_session.ActivateOptfile(lSat1);
            Assert.Same(lSat1, m_session.Optfile);
            Assert.Same(m_recorder, lSat1.NotificationManager);
            m_session.ActivateOptfile(lSat2);
            // Activating lSat2 clears the notifier of lSat1, so only the active option file keeps
            // the recorder.
            Assert.Null(lSat1.NotificationManager);
            Assert.Same(m_recorder, lSat2.NotificationManager);
            // Once a satellite is active, an unknown Id gives that satellite back.
            Assert.Same(lSat2, m_session.FindOptFile("unknown"));
        }

        [Fact]
        public void ReloadDropsOutputsAndKeepsTheActiveSatelliteByName()
        {
            m_session.Optfile = TestFiles.Optfile(m_folder);
            domCldataFile lCldata = domFactory<domSessionFactory>.Instance.CreateCldataFile(Path.Combine(m_folder, "a.cl"));
            m_session.CldataFiles.Add(lCldata);
            // This output is expected to be gone after the reload.
            lCldata.AddOutputFile(Path.Combine(m_folder, "a.tap"), m_session.Optfile, false);
            m_session.ActivateOptfile(m_session.FindOptFile("mill-s2"));

            domOptfile lNew = TestFiles.Optfile(m_folder, "Turn");
            m_session.ReloadOptfile(lNew);
            Assert.Empty(m_session.OutputFiles);
            Assert.Same(lNew, m_session.OptfileMain);
            // The satellite keyed "Turn-s2" in the new file takes the place of the active
            // "mill-s2" one.
            Assert.Same(lNew.OptfileSatellites["Turn-s2"], m_session.Optfile);
            Assert.Same(m_recorder, lNew.NotificationManager);
        }

        [Fact]
        public void SavedOptfileReadsBack()
        {
            domOptfile lOptfile = TestFiles.Optfile(m_folder);
            lOptfile.FileCreatorVersion = domApplicationVersion.Version;
            string lPath = Path.Combine(m_folder, "saved.pmoptz");
            lOptfile.Save(lPath);
            // Save points File at the path it wrote to.
            Assert.Equal(lPath, lOptfile.File.FullName);

            domOptfile lRead = domFactory<domOptfileFactory>.Instance.CreateOptfile(lPath);
            Assert.Equal(new[] { lOptfile.Id, lOptfile.Name, lOptfile.FileCreatorVersion }, new[] { lRead.Id, lRead.Name, lRead.FileCreatorVersion });
            // Satellites must come back with the same Ids and names, in the same order.
            Assert.Equal(lOptfile.OptfileSatellites.Values.Select(o => o.Id + o.Name), lRead.OptfileSatellites.Values.Select(o => o.Id + o.Name));
            Assert.All(lRead.OptfileSatellites.Values, o => Assert.True(o.IsSatellite));
        }
    }
}

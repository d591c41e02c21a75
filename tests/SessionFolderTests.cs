/*
 * Checks that saving a session of folder type into a new target folder gathers its cldata files,
 * output files and option file there, with each cldata folder becoming a subdirectory, while the
 * source files stay in place. The constructor builds one shared fixture. It has a loose cldata
 * file with a normal and a debug output, a folder "Folder" at index 1 holding an inner cldata file
 * with one output, and an option file written into the sources folder. The second test expects a
 * repeated save to drop entries that do not belong to the session.
 */
using System.IO;
using System.Linq;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Session;
using Xunit;

namespace Veltelio.Postprocessor.Dom.Tests
{
    public class SessionFolderTests
    {
        private readonly domSessionFactory m_factory = domFactory<domSessionFactory>.Instance;
        private readonly string m_sources = TestFiles.NewFolder();
        /// <summary>
        /// The "Gathered" subfolder does not exist yet, so the test expects Save to create it.
        /// </summary>
        private readonly string m_target = Path.Combine(TestFiles.NewFolder(), "Gathered");
        private readonly domSession m_session;

        public SessionFolderTests()
        {
            m_session = m_factory.CreateSession("none.pmp");
            // This writes Mill.xml into the sources folder, and after a save it shows up in the
            // target as Mill.pmoptz.
            m_session.Optfile = TestFiles.Optfile(m_sources);
            domCldataFile lLoose = m_factory.CreateCldataFile(TestFiles.NewFile(m_sources, "loose.cl"));
            domCldataFile lInner = m_factory.CreateCldataFile(TestFiles.NewFile(m_sources, "inner.cl"));
            // Index 1 places the folder after loose.cl, which was inserted at index 0.
            domCldataFolder lFolder = m_factory.CreateCldataFolder("Folder", 1);
            m_session.CldataFiles.Add(lLoose);
            m_session.CldataFiles.Add(lFolder);
            lFolder.CldataFiles.Add(lInner);
            lLoose.AddOutputFile(TestFiles.NewFile(m_sources, "loose.tap"), m_session.Optfile, false);
            lLoose.AddOutputFileDebug(TestFiles.NewFile(m_sources, "loose.dbg"), m_session.Optfile, false);
            lInner.AddOutputFile(TestFiles.NewFile(m_sources, "inner.tap"), m_session.Optfile, false);
            // The FOLDER type is what the tests rely on to make Save copy everything into the
            // target folder.
            m_session.Type = eSessionType.FOLDER;
        }

        private string[] Entries(string a_folder)
        {
            // Only names are compared, and ordinal sorting makes the order independent of
            // enumeration. Uppercase sorts first, so "Folder" and "Mill.pmoptz" precede
            // "desktop.ini".
            return Directory.GetFileSystemEntries(a_folder).Select(Path.GetFileName).OrderBy(o => o, System.StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void FolderSessionGathersItsFiles()
        {
            string lPath = Path.Combine(m_target, "job.pmp");
            Assert.True(m_session.Save(lPath));

            // Besides the gathered files, the save is expected to write desktop.ini and
            // pmp_folder.ico into the target.
            Assert.Equal(new[] { "Folder", "Mill.pmoptz", "desktop.ini", "job.pmp", "loose.cl", "loose.dbg", "loose.tap", "pmp_folder.ico" }, Entries(m_target));
            Assert.Equal(new[] { "inner.cl", "inner.tap" }, Entries(Path.Combine(m_target, "Folder")));
            // The six sources are loose.cl, inner.cl, loose.tap, loose.dbg, inner.tap and
            // Mill.xml, so gathering copies them rather than moving them.
            Assert.Equal(6, Directory.GetFiles(m_sources).Length);
            // Every file entry after the first, and every output key, must now point into the
            // target folder.
            Assert.All(m_session.Files.Skip(1), o => Assert.StartsWith(m_target, o.File.FullName));
            Assert.All(m_session.OutputFiles.Keys, o => Assert.StartsWith(m_target, o));

            // Reading the saved file back must yield paths inside the target, not the sources.
            domSession lRead = new domSessionReader27().Read(lPath);
            Assert.Equal(Path.Combine(m_target, "Folder", "inner.cl"), lRead.CldataFiles.Files.Last().Id);
            Assert.Equal(Path.Combine(m_target, "Mill.pmoptz"), lRead.OptfileMain.File.FullName);
        }

        [Fact]
        public void SecondSaveDeletesWhatDoesNotBelong()
        {
            string lPath = Path.Combine(m_target, "job.pmp");
            m_session.Save(lPath);
            string[] lBefore = Entries(m_target);
            // A stray file and a stray directory are added, and neither belongs to the session.
            File.WriteAllText(Path.Combine(m_target, "stray.txt"), "");
            Directory.CreateDirectory(Path.Combine(m_target, "Stray"));

            m_session.Save(lPath);
            Assert.Equal(lBefore, Entries(m_target));
            // The subfolder must still hold just inner.cl and inner.tap.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(m_target, "Folder")).Length);
        }
    }
}

/*
 * Creates the session object model. CreateSession builds a session with a new option file from the
 * option-file factory singleton, takes the session file only if it already exists on disk, and
 * then attaches an empty cldata list, which the session's output-file merger reads lazily. The
 * other methods build cldata files, folders and output files, and the two-argument output builders
 * default HasError to false.
 */
using System.IO;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domSessionFactory : domFactory<domSessionFactory>
    {
        public domSession CreateSession(string a_sName)
        {
            domSession session = new domSession();
            session.Optfile = domFactory<domOptfileFactory>.Instance.CreateOptfile();
            // A name that is not an existing file leaves File null, so the session has no Name
            // until it is saved somewhere.
            if (File.Exists(a_sName))
            {
                session.File = new FileInfo(a_sName);
            }
            // This must follow the constructor, because the session's output merger enumerates
            // CldataFiles once it reads from it.
            session.CldataFiles = CreateCldataFileList();
            return session;
        }
        public domCldataFileList CreateCldataFileList()
        {
            return new domCldataFileList();
        }
        public domCldataFile CreateCldataFile(string a_sName, int a_index = 0)
        {
            return new domCldataFile(a_sName, a_index);
        }
        public domCldataFolder CreateCldataFolder(string a_sName, int a_index = 0)
        {
            return new domCldataFolder(a_sName, a_index);
        }
        public domOutputFileNormal CreateOutputFileNormal(string a_sName, domOptfile a_optFile)
        {
            return CreateOutputFileNormal(a_sName, a_optFile, false);
        }
        public domOutputFileNormal CreateOutputFileNormal(string a_sName, domOptfile a_optFile, bool a_hasError)
        {
            return new domOutputFileNormal(a_sName, a_optFile) { HasError = a_hasError };
        }
        public domOutputFileDebug CreateOutputFileDebug(string a_sName, domOptfile a_optFile)
        {
            return CreateOutputFileDebug(a_sName, a_optFile, false);
        }
        public domOutputFileDebug CreateOutputFileDebug(string a_sName, domOptfile a_optFile, bool a_hasError)
        {
            return new domOutputFileDebug(a_sName, a_optFile) { HasError = a_hasError };
        }
    }
}

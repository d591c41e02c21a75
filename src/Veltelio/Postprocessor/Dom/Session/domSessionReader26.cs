/*
 * Rebuilds a domSession from the XML of a session file. Read sets the session's output settings
 * from the root attributes and loads the main option file when a path is given. It then walks the
 * folder and cldata elements recursively and turns each tap element into an output file through
 * the virtual ReadSingleTapFile. It hands over the notifier and activates the option file named by
 * the active attribute only after the whole tree is built.
 */
using System;
using System.Xml;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;
using VeltelioTypes;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Reads a session file that domSessionWriter wrote.
    /// </summary>
    public class domSessionReader26
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so sessions read that way get a
        /// null NotificationManager.
        /// </summary>
        private readonly INotifierInteractive m_notifier;

        /// <summary>
        /// Holds the session of the current Read, so that ReadSingleTapFile and subclasses can
        /// reach its main option file.
        /// </summary>
        protected domSession m_session;

        public domSessionReader26() { }

        /// <summary>
        /// a_notifier becomes the NotificationManager of the sessions read.
        /// </summary>
        public domSessionReader26(INotifierInteractive a_notifier)
        {
            m_notifier = a_notifier;
        }

        public domSession Read(string a_path)
        {
            XmlDocument lDocument = new XmlDocument();
            lDocument.Load(a_path);
            XmlElement lRoot = lDocument.DocumentElement;
            // Missing attributes come back from GetAttribute as empty strings, so Enum.Parse and
            // XmlConvert.ToBoolean below throw on them rather than fall back to a default.
            m_session = domFactory<domSessionFactory>.Instance.CreateSession(a_path);
            m_session.Type = (eSessionType)Enum.Parse(typeof(eSessionType), lRoot.GetAttribute("type"));
            m_session.OutputExtension = lRoot.GetAttribute("output_extension");
            m_session.OutputFolder = lRoot.GetAttribute("output_folder");
            m_session.OutputNameTemplate = lRoot.GetAttribute("output_name_template");
            m_session.UseCldataFolder = XmlConvert.ToBoolean(lRoot.GetAttribute("use_cldata_folder"));
            m_session.UseOptfileOutputNameTemplate = XmlConvert.ToBoolean(lRoot.GetAttribute("use_optfile_output_name_template"));
            m_session.UseOptfileExtension = XmlConvert.ToBoolean(lRoot.GetAttribute("use_optfile_extension"));
            XmlElement lOptfile = (XmlElement)lRoot.SelectSingleNode("optfile");
            // Without a path the session keeps the option file that CreateSession gave it; the
            // tests expect that to be the none option file.
            if (lOptfile.HasAttribute("path"))
            {
                m_session.Optfile = domFactory<domOptfileFactory>.Instance.CreateOptfile(lOptfile.GetAttribute("path"));
            }
            // the main option file stays active while domSessionReader27 finds each output's among its satellites
            ReadCldataFiles(m_session.CldataFiles, lRoot);
            // This is set after the tree is built, so adding the cldata files notifies no manager.
            m_session.NotificationManager = m_notifier;
            // By the tests' account, FindOptFile matches Ids without regard to case and returns
            // the current option file for an Id it does not know.
            m_session.ActivateOptfile(m_session.FindOptFile(lOptfile.GetAttribute("active")));
            return m_session;
        }

        /// <summary>
        /// Builds the output file of a tap element; the caller adds it to a_cldata.
        /// </summary>
        public virtual domOutputFileBase ReadSingleTapFile(domCldataFile a_cldata, XmlNode a_node)
        {
            XmlElement lNode = (XmlElement)a_node;
            domSessionFactory lFactory = domFactory<domSessionFactory>.Instance;
            string lPath = lNode.GetAttribute("path");
            bool lHasError = XmlConvert.ToBoolean(lNode.GetAttribute("has_error"));
            // debug="true" (or "1") gives a debug output; anything XmlConvert reads as false gives
            // a normal one. Both are tied to the session's option file at this point, which is
            // still the main one.
            domOutputFileBase lOutput = XmlConvert.ToBoolean(lNode.GetAttribute("debug"))
                ? (domOutputFileBase)lFactory.CreateOutputFileDebug(lPath, m_session.Optfile, lHasError)
                : lFactory.CreateOutputFileNormal(lPath, m_session.Optfile, lHasError);
            lOutput.SplitPart = XmlConvert.ToInt32(lNode.GetAttribute("split_part"));
            lOutput.NeedReprocess = XmlConvert.ToBoolean(lNode.GetAttribute("need_reprocess"));
            return lOutput;
        }

        private void ReadCldataFiles(domCldataFileList a_list, XmlElement a_parent)
        {
            domSessionFactory lFactory = domFactory<domSessionFactory>.Instance;
            // The union path returns folder and cldata children in document order, so the saved
            // order is kept.
            foreach (XmlElement lNode in a_parent.SelectNodes("folder|cldata"))
            {
                int lIndex = XmlConvert.ToInt32(lNode.GetAttribute("index"));
                if (lNode.Name == "folder")
                {
                    domCldataFolder lFolder = lFactory.CreateCldataFolder(lNode.GetAttribute("name"), lIndex);
                    a_list.Add(lFolder);
                    // The recursion fills the folder's own list, so nesting in the XML becomes
                    // nesting in the DOM.
                    ReadCldataFiles(lFolder.CldataFiles, lNode);
                    continue;
                }
                domCldataFile lCldata = lFactory.CreateCldataFile(lNode.GetAttribute("path"), lIndex);
                lCldata.Type = (eCldataType)Enum.Parse(typeof(eCldataType), lNode.GetAttribute("type"));
                a_list.Add(lCldata);
                foreach (XmlNode lTap in lNode.SelectNodes("tap"))
                {
                    domOutputFileBase lOutput = ReadSingleTapFile(lCldata, lTap);
                    // An override may return null to drop a tap element; that element is then not
                    // added.
                    if (lOutput != null)
                    {
                        lCldata.AddOutputFile(lOutput);
                    }
                }
            }
        }
    }
}

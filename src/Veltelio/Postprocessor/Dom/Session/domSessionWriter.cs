/*
 * Saves a session as XML by visiting it. Each visit appends an element under m_current, which
 * moves down into folder and cldata elements on Start and back to the parent on End, so the XML
 * nests like the session tree. Write builds a new document, runs the walk and saves to the path;
 * FOLDER sessions first go through domSessionFolderCreator. Normal and debug output files both
 * become tap elements.
 */
using System.Xml;

namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// Writes a session as XML; a FOLDER session is gathered into its session folder first.
    /// </summary>
    public class domSessionWriter : domSessionVisitor
    {
        #region Fields

        /// <summary>
        /// Made anew by each Write, so one writer can save several sessions in turn.
        /// </summary>
        private XmlDocument m_document;

        /// <summary>
        /// Element Append adds children to; VisitSessionStart must set it before anything else is
        /// appended.
        /// </summary>
        private XmlElement m_current;

        #endregion Fields

        public void Write(domSession a_session, string a_path)
        {
            if (a_session.Type == eSessionType.FOLDER)
            {
                // Runs before the XML is built, and both steps are given the same a_path.
                new domSessionFolderCreator().Write(a_session, a_path);
            }
            m_document = new XmlDocument();
            a_session.Accept(this);
            m_document.Save(a_path);
        }

        #region ISessionVisitor Members

        public override bool VisitSessionStart(domSession a_session)
        {
            m_current = (XmlElement)m_document.AppendChild(m_document.CreateElement("session"));
            m_current.SetAttribute("type", a_session.Type.ToString());
            m_current.SetAttribute("output_extension", a_session.OutputExtension);
            m_current.SetAttribute("output_folder", a_session.OutputFolder);
            m_current.SetAttribute("output_name_template", a_session.OutputNameTemplate);
            // XmlConvert writes booleans as lowercase true or false.
            m_current.SetAttribute("use_cldata_folder", XmlConvert.ToString(a_session.UseCldataFolder));
            m_current.SetAttribute("use_optfile_output_name_template", XmlConvert.ToString(a_session.UseOptfileOutputNameTemplate));
            m_current.SetAttribute("use_optfile_extension", XmlConvert.ToString(a_session.UseOptfileExtension));
            XmlElement lOptfile = Append("optfile");
            // The "none" option file has no File, so the path attribute is left out; the active
            // option file's Id is written either way.
            if (a_session.OptfileMain.File != null)
            {
                lOptfile.SetAttribute("path", a_session.OptfileMain.File.FullName);
            }
            lOptfile.SetAttribute("active", a_session.Optfile.Id);
            return true;
        }

        public override bool VisitCldataFolderStart(domCldataFolder a_folder)
        {
            m_current = Append("folder");
            m_current.SetAttribute("name", a_folder.Name);
            m_current.SetAttribute("index", XmlConvert.ToString(a_folder.Index));
            return true;
        }

        public override void VisitCldataFolderEnd(domCldataFolder a_folder)
        {
            // Climbs back so the folder's siblings are appended under its parent.
            m_current = (XmlElement)m_current.ParentNode;
        }

        public override bool VisitCldataFileStart(domCldataFile a_cldata)
        {
            m_current = Append("cldata");
            m_current.SetAttribute("path", a_cldata.File.FullName);
            m_current.SetAttribute("index", XmlConvert.ToString(a_cldata.Index));
            m_current.SetAttribute("type", a_cldata.Type.ToString());
            return true;
        }

        public override void VisitCldataFileEnd(domCldataFile a_cldata)
        {
            m_current = (XmlElement)m_current.ParentNode;
        }

        public override void VisitOutputFileNormal(domOutputFileNormal a_obj)
        {
            WriteTapFile(a_obj);
        }

        public override void VisitOutputFileDebug(domOutputFileDebug a_obj)
        {
            WriteTapFile(a_obj);
        }

        #endregion

        private void WriteTapFile(domOutputFileBase a_output)
        {
            XmlElement lTap = Append("tap");
            lTap.SetAttribute("path", a_output.File.FullName);
            // Normal and debug outputs share the tap element name; this attribute tells them
            // apart.
            lTap.SetAttribute("debug", XmlConvert.ToString(a_output.IsDebug));
            // Only the option file's Id is stored, not its path.
            lTap.SetAttribute("option_file", a_output.OptionFile.Id);
            lTap.SetAttribute("split_part", XmlConvert.ToString(a_output.SplitPart));
            lTap.SetAttribute("has_error", XmlConvert.ToString(a_output.HasError));
            lTap.SetAttribute("need_reprocess", XmlConvert.ToString(a_output.NeedReprocess));
        }

        /// <summary>
        /// Adds a child under m_current without moving it; callers assign the result to m_current
        /// when they need to go down a level.
        /// </summary>
        private XmlElement Append(string a_sName)
        {
            return (XmlElement)m_current.AppendChild(m_document.CreateElement(a_sName));
        }
    }
}
